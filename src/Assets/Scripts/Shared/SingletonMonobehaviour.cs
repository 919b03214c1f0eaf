using UnityEngine;

/// <summary>
/// Inherited singleton monobehaviour, which creates object of T type if not exists already.
/// </summary>
/// <typeparam name="T">Monobehaviour to be singleton</typeparam>
public class SingletonMonobehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static private T instance;
    
    /// <summary>
    /// The lock covers only concurrent reads of Instance.
    /// </summary>
    static private object lockInstance = new object();

    /// <summary>
    /// Gets existing or creates new monobehaviour of type T which is unique
    /// </summary>
    public static T Instance
    {
        get
        {
            lock (lockInstance)
            {
                // Unity's == treats a destroyed object as null, so a destroyed instance is looked
                // up again.
                if (instance == null)
                {
                    // Get instance if exists
                    instance = (T)FindObjectOfType(typeof(T));
                    // Didnt find an instance
                    if (instance == null)
                    {
                        // Create new game object where we will attach T component
                        var singletonGameObject = new GameObject();
                        instance = singletonGameObject.AddComponent<T>();
                        singletonGameObject.name = typeof(T).ToString();
                        // Only a created instance survives scene loads; one found in the scene is
                        // not marked here.
                        DontDestroyOnLoad(singletonGameObject);
                    }
                }
                return instance;
            }
        }
    }

    /// <summary>
    /// A subclass that declares its own Awake hides this one, and the duplicate check no longer
    /// runs.
    /// </summary>
    private void Awake()
    {
        // There may already be some instance, if so destroy the game object we are now attached on
        if (instance != null && instance != this)
        {
            // Destroys a copy only when an instance has already been set by the getter.
            Destroy(this.gameObject);
        }
    }

    private void OnDestroy()
    {
        if (this == instance)
        {
            // Cleared so the next access finds or creates a new instance.
            instance = null;
        }
    }
}
