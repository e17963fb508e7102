using System;
using UnityEngine;

public class ResourceManager : TSingleton<ResourceManager>
{
    private ResourceManager()
    {
    }

    /// <summary>
    /// The named prefab; onError gets -100 when there is none.
    /// </summary>
    public UnityEngine.Object GetModelResource(string name, Action<int> onError)
    {
        GameObject prefab = Resources.Load<GameObject>(name);
        if (prefab == null)
        {
            onError(-100);
        }
        return prefab;
    }
}
