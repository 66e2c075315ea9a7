using UnityEngine;

/// <summary>
/// One instance of T for the whole game: Instance returns the scene's instance, or creates a
/// GameObject holding one. The instance survives scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    instance = go.AddComponent<T>();
                }

                DontDestroyOnLoad(instance.gameObject);
            }

            return instance;
        }

        set
        {
            instance = value;
        }
    }

    /// <summary>
    /// A scene instance registers itself so a later Instance call does not make another one.
    /// </summary>
    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
    }
}
