using UnityEngine;

/// <summary>
/// Instance is the scene's object of type T, found when first asked for and found again once that
/// object has been destroyed, as when the scene changes.
/// </summary>
public class SimpleSingleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
