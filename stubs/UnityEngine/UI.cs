// Stand-in for the Unity engine's UI and event classes (UnityEngine.UI, UnityEngine.Events) that
// the game's scripts use. Setting a toggle or a field to a new value fires its onValueChanged.
namespace UnityEngine.Events {

    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent {
        UnityAction calls;

        public void AddListener(UnityAction call) {
            calls += call;
        }

        public void Invoke() {
            calls?.Invoke();
        }
    }

    public class UnityEvent<T0> {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) {
            calls += call;
        }

        public void Invoke(T0 arg0) {
            calls?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.UI {
    using UnityEngine.Events;

    public class Selectable : Component {
        public bool interactable = true;
    }

    /// <summary>
    /// Unlike Unity's Button, which raises onClick itself on a pointer click only while
    /// interactable, this stub has no click handling and no interactable check, so onClick fires
    /// only when something invokes it.
    /// </summary>
    public class Button : Selectable {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn {
            get { return on; }
            set {
                if (on != value) {
                    on = value;
                    onValueChanged.Invoke(on);
                }
            }
        }
    }

    public class InputField : Selectable {
        string value = string.Empty;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        public string text {
            get { return value; }
            set {
                if (this.value != value) {
                    this.value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Image : Component {
        public Sprite sprite;
    }

    public class Text : Component {
        public string text = string.Empty;
    }
}
