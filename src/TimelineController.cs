/*
 * Rewinds a screen's timeline one frame at a time and returns the time left, so callers can wait
 * for zero before switching.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TimelineController : SimpleSingleton<TimelineController> {
    PlayableDirector playableDirector;
    bool init = false;

    public void Play() {
        playableDirector.Play();
    }

    /// <summary>
    /// The director argument is read only when no rewind is under way. Rewinding starts just before
    /// the end; at 0 the director is stopped and init is cleared, so the next call takes the object
    /// it is given.
    /// </summary>
    public float PlayBackwards(GameObject director) {
        if (!init) {
            playableDirector = director.GetComponent<PlayableDirector>();
            playableDirector.Stop();
            playableDirector.time = playableDirector.playableAsset.duration - 0.01f;
            playableDirector.Evaluate();
            init = true;
        }

        float time = (float)playableDirector.time - Time.deltaTime;
        if (time < 0) {
            time = 0;
        }
        playableDirector.time = time;

        playableDirector.Evaluate();
        if (time == 0) {
            //if don't stop will get cpu warning
            playableDirector.Stop();
            init = false;
            return time;
        }
        return time;
    }
}
