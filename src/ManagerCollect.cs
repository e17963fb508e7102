using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the game's manager objects, one kept GameObject each.
/// </summary>
public class ManagerCollect : TSingleton<ManagerCollect>
{
    private Dictionary<string, MonoBehaviour> managers = new Dictionary<string, MonoBehaviour>();

    private ManagerCollect()
    {
    }

    /// <summary>
    /// Makes the GameObject name holding a T the first time; later calls return that T.
    /// </summary>
    public T AddManager<T>(string name) where T : MonoBehaviour
    {
        MonoBehaviour manager;
        if (!managers.TryGetValue(name, out manager) || manager == null)
        {
            GameObject go = new GameObject(name);
            Object.DontDestroyOnLoad(go);
            manager = go.AddComponent<T>();
            managers[name] = manager;
        }
        return (T)manager;
    }
}
