using UnityEngine;

/// <summary>
/// Base of the game's managers: IS is the one instance, made on first use where no scene holds one, and kept across scene loads.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    private static T instance;

    /// <summary>
    /// The one instance.
    /// </summary>
    public static T IS
    {
        get
        {
            if (instance == null)
            {
                new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = (T)this;
        DontDestroyOnLoad(gameObject);
    }
}
