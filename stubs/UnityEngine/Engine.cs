// Stand-in for the Unity engine's services that the game's scripts use: vectors, Time, Mathf,
// Random, Input, Application, PlayerPrefs (kept in a file), JsonUtility (handed on to
// System.Text.Json) and Resources (what the host registered).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one {
            get { return new Vector3(1, 1, 1); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute {
    }

    public static class Time {
        /// <summary>
        /// The player loop runs 50 frames a second.
        /// </summary>
        public static float deltaTime {
            get { return 0.02f; }
        }
    }

    public static class Mathf {
        public static float Clamp(float value, float min, float max) {
            return value < min ? min : value > max ? max : value;
        }
    }

    public static class Random {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) {
            return random.Next(min, max);
        }
    }

    public enum KeyCode {
        Space
    }

    public enum TouchPhase {
        Began
    }

    public struct Touch {
        public TouchPhase phase;
    }

    public static class Input {
        /// <summary>
        /// Set by the host for one frame.
        /// </summary>
        public static readonly List<KeyCode> keysDown = new List<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) {
            return keysDown.Contains(key);
        }

        public static int touchCount {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index) {
            return touches[index];
        }
    }

    public static class Application {
        public static void OpenURL(string url) {
            // Only prints the URL; Unity's Application.OpenURL opens it in the browser or matching
            // app.
            Console.WriteLine("open " + url);
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json in the working folder, written on every change.
    /// </summary>
    public static class PlayerPrefs {
        const string file = "PlayerPrefs.json";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs {
            get {
                if (prefs == null) {
                    prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static string GetString(string key) {
            return Prefs.TryGetValue(key, out string value) ? value : string.Empty;
        }

        public static void SetString(string key, string value) {
            Prefs[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }

        public static int GetInt(string key) {
            int.TryParse(GetString(key), out int value);
            return value;
        }

        public static void SetInt(string key, int value) {
            SetString(key, value.ToString());
        }

        public static void DeleteAll() {
            Prefs.Clear();
            File.Delete(file);
        }
    }

    public static class JsonUtility {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) {
            // Public properties are written too, since System.Text.Json serializes them; Unity's
            // JsonUtility writes only serializable fields.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json) {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public static class Resources {
        static readonly Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();

        /// <summary>
        /// For the host: registers the assets under a path. An object registered here is a
        /// prefab, no longer part of the scene.
        /// </summary>
        public static void Add(string path, params Object[] objects) {
            assets[path] = objects;
            foreach (GameObject prefab in objects.OfType<GameObject>()) {
                PlayerLoop.roots.Remove(prefab);
            }
        }

        public static T Load<T>(string path) where T : Object {
            return LoadAll<T>(path).FirstOrDefault();
        }

        public static T[] LoadAll<T>(string path) where T : Object {
            return assets.TryGetValue(path, out Object[] objects) ? objects.OfType<T>().ToArray() : new T[0];
        }
    }
}
