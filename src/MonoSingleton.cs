using UnityEngine;

/// <summary>
/// Base of the persistent managers. Instance finds the one T in the scene, or creates it on a new
/// GameObject, and runs OnCreate once it is known; a destroyed instance reads as null and is found
/// or created again.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
    private static T instance;

    [HideInInspector]
    public static bool created = false;

    public static T Instance {
        get {
            if (instance == null) {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null) {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                // Set before OnCreate, so an OnCreate that reads Instance gets this object.
                instance.OnCreate();
            }
            return instance;
        }
    }

    /// <summary>
    /// Set-up of the singleton; managers that override it guard against a second call themselves.
    /// </summary>
    public virtual void OnCreate() {
    }
}
