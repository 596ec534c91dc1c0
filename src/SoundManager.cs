/*
 * Plays music and sound effects on two AudioSources taken from the first and second child, so that
 * child order must be kept. Muting silences both, and the effect methods then skip their clips.
 */
using UnityEngine;

public class SoundManager : SimpleSingleton<SoundManager> {
    // Audio players components.
    private AudioSource soundBG;
    private AudioSource soundFX;
    // Audio clips
    public AudioClip buttonClicked = null;
    public AudioClip timesUp = null;

    private void Awake() {
        soundBG = transform.GetChild(0).GetComponent<AudioSource>();
        soundFX = transform.GetChild(1).GetComponent<AudioSource>();
    }

    public void SetMute(bool isMute) {
        soundBG.mute = isMute;
        soundFX.mute = isMute;
        if (isMute) {
            soundBG.Stop();
        } else {
            // Unmuting restarts the music only if it is not already playing.
            if(!soundBG.isPlaying) soundBG.Play();
        }
    }
    public void PlaySoundFX(AudioClip audioClip) {
        if (soundFX.mute) {
            return;
        }
        soundFX.PlayOneShot(audioClip);
    }

    public void ClickedButton() {
        if (soundFX.mute) {
            return;
        }
        soundFX.PlayOneShot(buttonClicked);
    }

    public void timesUpSound() {
        if (soundFX.mute) {
            return;
        }
        soundFX.PlayOneShot(timesUp);
    }
}
