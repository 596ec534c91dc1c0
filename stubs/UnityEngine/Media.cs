// Stand-in for the Unity engine's animation, audio, art and timeline classes that the game's
// scripts use. Clips, sprites and controllers are blank placeholders with names; the host plays
// the characters' clips by reading and setting the animators' parameters and states.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public class Sprite : Object {
    }

    public class AudioClip : Object {
    }

    public class RuntimeAnimatorController : Object {
    }

    public struct AnimatorStateInfo {
        public int fullPathHash;
    }

    public class Animator : Component {
        readonly Dictionary<int, int> parameters = new Dictionary<int, int>();
        int stateHash;
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>
        /// A fixed hash, the same in every process.
        /// </summary>
        public static int StringToHash(string name) {
            int hash = 17;
            foreach (char c in name) {
                hash = unchecked(hash * 31 + c);
            }
            return hash;
        }

        public void SetTrigger(string name) {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id) {
            parameters[id] = 1;
        }

        public void ResetTrigger(string name) {
            parameters[StringToHash(name)] = 0;
        }

        public bool GetBool(string name) {
            return GetInteger(name) != 0;
        }

        public void SetInteger(string name, int value) {
            parameters[StringToHash(name)] = value;
        }

        public int GetInteger(string name) {
            parameters.TryGetValue(StringToHash(name), out int value);
            return value;
        }

        public void Play(string stateName) {
            stateHash = StringToHash("Base Layer." + stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            return new AnimatorStateInfo { fullPathHash = stateHash };
        }
    }

    public class AudioSource : Component {
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip) {
            Console.WriteLine("sound " + clip.name);
        }
    }
}

namespace UnityEngine.Playables {

    public class PlayableAsset : ScriptableObject {
        public double duration { get; set; }
    }

    /// <summary>
    /// The timeline is blank: Evaluate has nothing to show, and playing moves the time forward.
    /// </summary>
    public class PlayableDirector : MonoBehaviour {
        public PlayableAsset playableAsset;
        public double time;
        bool playing;

        public void Play() {
            playing = true;
        }

        public void Stop() {
            playing = false;
        }

        public void Evaluate() {
        }

        void Update() {
            if (playing) {
                time = Math.Min(time + Time.deltaTime, playableAsset.duration);
                playing = time < playableAsset.duration;
            }
        }
    }
}
