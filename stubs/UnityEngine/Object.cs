// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// RectTransform, MonoBehaviour, ScriptableObject) and its player loop, so that the game's scripts
// run outside Unity. Only the members that the scripts and the example call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        string objectName;
        internal bool destroyed;

        public virtual string name {
            get { return objectName; }
            set { objectName = value; }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) {
            return ReferenceEquals(Alive(a), Alive(b));
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return this == other as Object;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        static Object Alive(Object o) {
            return o is null || o.destroyed ? null : o;
        }

        public static T FindObjectOfType<T>() where T : Object {
            foreach (GameObject go in PlayerLoop.ActiveObjects()) {
                T found = go.GetComponent<T>();
                if (found != null) {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Clones the whole object tree with its components; the clone is a new root of the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original) {
            GameObject copy = original.Copy(null);
            PlayerLoop.roots.Add(copy);
            return copy;
        }
    }

    public class ScriptableObject : Object {
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }

        /// <summary>
        /// A new object is a root of the scene. Listing typeof(RectTransform) makes it a UI object.
        /// </summary>
        public GameObject(string name, params Type[] types) {
            this.name = name;
            bool ui = Array.IndexOf(types, typeof(RectTransform)) >= 0;
            transform = (Transform)AddComponent(ui ? typeof(RectTransform) : typeof(Transform));
            PlayerLoop.roots.Add(this);
            foreach (Type type in types) {
                if (type != typeof(RectTransform)) {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf {
            get { return active; }
        }

        public void SetActive(bool value) {
            active = value;
        }

        public Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>() {
            foreach (Component component in components) {
                if (component is T found) {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// The active object of that name, anywhere in the scene.
        /// </summary>
        public static GameObject Find(string name) {
            foreach (GameObject go in PlayerLoop.ActiveObjects()) {
                if (go.name == name) {
                    return go;
                }
            }
            return null;
        }

        internal GameObject Copy(Transform parent) {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = components.ConvertAll(c => c.CopyTo(copy));
            copy.transform = (Transform)copy.components[0];
            copy.transform.parent = parent;
            copy.transform.children = transform.children.ConvertAll(child => child.gameObject.Copy(copy.transform).transform);
            return copy;
        }

        internal void Destroy() {
            destroyed = true;
            foreach (Component component in components) {
                component.destroyed = true;
            }
            foreach (Transform child in transform.children) {
                child.gameObject.Destroy();
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Calls the method of that name, with the value if it takes one, on every component of the
        /// object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null) {
            foreach (Component component in gameObject.components.ToArray()) {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null) {
                    method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
                }
            }
        }

        internal Component CopyTo(GameObject owner) {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        public int childCount {
            get { return children.Count; }
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        /// <summary>
        /// Finds a descendant by a path of names separated by '/', inactive ones included.
        /// </summary>
        public Transform Find(string path) {
            Transform found = this;
            foreach (string part in path.Split('/')) {
                found = found.children.Find(child => child.name == part);
                if (found == null) {
                    return null;
                }
            }
            return found;
        }

        public void SetParent(Transform newParent) {
            if (parent == null) {
                PlayerLoop.roots.Remove(gameObject);
            } else {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (parent == null) {
                PlayerLoop.roots.Add(gameObject);
            } else {
                parent.children.Add(this);
            }
        }
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        float z;

        public Vector3 anchoredPosition3D {
            get { return new Vector3(anchoredPosition.x, anchoredPosition.y, z); }
            set {
                anchoredPosition = new Vector2(value.x, value.y);
                z = value.z;
            }
        }
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;
        readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void print(object message) {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Runs the routine up to its first yield now, then one step a frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            if (routine.MoveNext()) {
                coroutines.Add(routine);
            }
        }

        internal void StepCoroutines() {
            coroutines.RemoveAll(routine => !routine.MoveNext());
        }

        /// <summary>
        /// Calls a message such as Awake or Update, private or public, if the script has it.
        /// </summary>
        internal void Call(string message) {
            Type type = GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method)) {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                messages[(type, message)] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    /// <summary>
    /// For the host: loads a scene and runs its frames as Unity's player loop does.
    /// </summary>
    public static class PlayerLoop {
        internal static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>
        /// Destroys the last scene, lets build create the new one's objects, then calls Awake on
        /// every script of its active objects and then Start.
        /// </summary>
        public static void LoadScene(Action build) {
            foreach (GameObject root in roots) {
                root.Destroy();
            }
            roots.Clear();
            build();
            Wake();
        }

        /// <summary>
        /// One frame of Time.deltaTime: FixedUpdate and Update of the active scripts, then one
        /// step of their coroutines. The frame's input is cleared after it.
        /// </summary>
        public static void Frame() {
            Wake();
            Send("FixedUpdate");
            Send("Update");
            foreach (MonoBehaviour script in Scripts()) {
                script.StepCoroutines();
            }
            Input.keysDown.Clear();
            Input.touches.Clear();
        }

        static void Wake() {
            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour script in scripts) {
                if (!script.awoken) {
                    script.awoken = true;
                    script.Call("Awake");
                }
            }
            foreach (MonoBehaviour script in scripts) {
                if (!script.started) {
                    script.started = true;
                    script.Call("Start");
                }
            }
        }

        static void Send(string message) {
            foreach (MonoBehaviour script in Scripts()) {
                // A script of an object that an earlier script hid this frame is skipped.
                if (script != null && IsActive(script.gameObject)) {
                    script.Call(message);
                }
            }
        }

        static List<MonoBehaviour> Scripts() {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in ActiveObjects()) {
                scripts.AddRange(go.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
            }
            return scripts;
        }

        static bool IsActive(GameObject go) {
            return go.activeSelf && (go.transform.parent == null || IsActive(go.transform.parent.gameObject));
        }

        internal static IEnumerable<GameObject> ActiveObjects() {
            List<GameObject> found = new List<GameObject>();
            Stack<GameObject> open = new Stack<GameObject>();
            for (int i = roots.Count - 1; i >= 0; i--) {
                open.Push(roots[i]);
            }
            while (open.Count > 0) {
                GameObject go = open.Pop();
                if (go.activeSelf) {
                    found.Add(go);
                    for (int i = go.transform.childCount - 1; i >= 0; i--) {
                        open.Push(go.transform.GetChild(i).gameObject);
                    }
                }
            }
            return found;
        }
    }
}
