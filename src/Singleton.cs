/*
 * Base class that keeps the first instance of each component type alive across scene loads and
 * exposes it as Instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Later copies destroy their whole GameObject, including any other components on it,
            // so a scene reload never leaves a second instance.
            Destroy(gameObject);
        }
    }
}
