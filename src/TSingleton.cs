using System;

/// <summary>
/// Plain singleton made once through T's non-public constructor.
/// </summary>
public class TSingleton<T> where T : class
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)Activator.CreateInstance(typeof(T), true);
            }
            return instance;
        }
    }
}
