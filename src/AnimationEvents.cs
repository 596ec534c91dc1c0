/*
 * Plays the current skin's character sound clips and sets public flags for other code to read. The
 * int-taking methods turn their argument into a flag, where any value of 1 or more means true.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {

    public bool isRabbitHitted;
    public bool isWomanHerbDroped;
    public bool isWomanHandDroped;
    public bool canHit;

    public void RabbitReadyToHit() {
        SimpleSingleton<SoundManager>.Instance.PlaySoundFX(SimpleSingleton<MainProcess>.Instance.skinSOManager.data[SimpleSingleton<MainProcess>.Instance.SkinIndex].characterSoundFX.soundFX_rabbit);
    }

    public void RabbitHit(int index){
        // For example, 0 or -1 gives false and 1 or 2 gives true. RabbitCanHit maps its index the
        // same way.
        isRabbitHitted = index < 1 ? false : true;
    }

    public void WomanHerbDrop() {
        SimpleSingleton<SoundManager>.Instance.PlaySoundFX(SimpleSingleton<MainProcess>.Instance.skinSOManager.data[SimpleSingleton<MainProcess>.Instance.SkinIndex].characterSoundFX.soundFX_drop[0]);
        // Nothing in this class sets the drop flags back to false.
        isWomanHerbDroped = true;
    }

    public void WomanHandDrop() {
        SimpleSingleton<SoundManager>.Instance.PlaySoundFX(SimpleSingleton<MainProcess>.Instance.skinSOManager.data[SimpleSingleton<MainProcess>.Instance.SkinIndex].characterSoundFX.soundFX_drop[1]);
        isWomanHandDroped = true;
    }

    public void RabbitCanHit(int index) {
        canHit = index < 1 ? false : true;
    }
}
