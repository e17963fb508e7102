using UnityEngine;

/// <summary>
/// Scene singleton: the kept instance while it lives, else the scene's T, else a new GameObject
/// named after T holding one.
/// </summary>
public class MSingleton<T> : MonoBehaviour where T : MonoBehaviour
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
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
