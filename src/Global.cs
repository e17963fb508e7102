using UnityEngine;

/// <summary>
/// The game's shared state and settings.
/// </summary>
public static class Global
{
    /// <summary>
    /// The current course's folder under the model package.
    /// </summary>
    public static string PackageType = "zhiwuwangguo";
    /// <summary>
    /// The course's question file.
    /// </summary>
    public static string JsonName = "questions.json";
    /// <summary>
    /// The course's card interaction file.
    /// </summary>
    public static string ModIntName = "relationship.json";

    private static IniFile serverConfig;

    /// <summary>
    /// The settings file, read once on first use.
    /// </summary>
    public static IniFile ServerConfig
    {
        get
        {
            if (serverConfig == null)
            {
                serverConfig = new IniFile(Application.streamingAssetsPath + "/config.ini");
            }
            return serverConfig;
        }
    }

    public static AudioSourceControl SoundManager
    {
        get { return AudioSourceControl.Instance; }
    }

    public static TaskManager TaskManager
    {
        get { return ManagerCollect.Instance.AddManager<TaskManager>("TaskManager"); }
    }

    /// <summary>
    /// The resource server's address, ending in "/".
    /// </summary>
    public static string resServerHost
    {
        get { return ServerConfig.GetString("Server", "resHost", string.Empty); }
    }

    /// <summary>
    /// Now as a sortable name, e.g. "20240131235959123".
    /// </summary>
    public static string CurrentTime
    {
        get { return System.DateTime.Now.ToString("yyyyMMddHHmmssfff"); }
    }
}
