/// <summary>
/// The channel the app was published through, from the settings file.
/// </summary>
public static class DataStatistical
{
    public static string GetChannelID()
    {
        return Global.ServerConfig.GetString("App", "channel", string.Empty);
    }
}
