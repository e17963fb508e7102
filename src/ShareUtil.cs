using UnityEngine;

/// <summary>
/// The photo folder and the picture waiting to be shared.
/// </summary>
public static class ShareUtil
{
    private static byte[] shareImg;
    private static string shareName;
    private static int shareType;

    /// <summary>
    /// The folder the photos are kept in.
    /// </summary>
    public static string GetSaveImgPath()
    {
        return Application.persistentDataPath + "/Photos";
    }

    public static void PushShareImg(byte[] bytes)
    {
        shareImg = bytes;
    }

    public static byte[] GetShareImg()
    {
        return shareImg;
    }

    /// <summary>
    /// The file name, extension and kind of the picture waiting to be shared.
    /// </summary>
    public static void PushShareName(string name, string ext, int type)
    {
        shareName = System.IO.Path.ChangeExtension(name, ext);
        shareType = type;
    }

    public static void ClearShareImg()
    {
        shareImg = null;
        shareName = null;
        shareType = 0;
    }

    /// <summary>
    /// Copies the picture into the phone's album.
    /// </summary>
    public static void SaveImgToAlbum(string path)
    {
        NativeAlbum.SaveImage(path);
    }
}
