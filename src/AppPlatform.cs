using UnityEngine;

/// <summary>
/// Where the downloaded content lives, all under the data folder.
/// </summary>
public static class AppPlatform
{
    /// <summary>
    /// The downloaded content root, ending in "/".
    /// </summary>
    public static string RuntimeAssetsPath
    {
        get { return Application.persistentDataPath + "/RuntimeAssets/"; }
    }

    /// <summary>
    /// The model package folder under RuntimeAssetsPath; each course is a folder in it.
    /// </summary>
    public static string GetModelPackageName()
    {
        return "Models";
    }

    /// <summary>
    /// The runtime folder, which holds the img/ cache of remote pictures.
    /// </summary>
    public static string GetRuntimePackagePath()
    {
        return Application.persistentDataPath + "/Runtime";
    }
}
