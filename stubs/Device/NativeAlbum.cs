// Stand-in for the phone album plugin (ShareUtil.SaveImgToAlbum): the picture is copied into the
// Album folder under Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class NativeAlbum
{
    public static void SaveImage(string path)
    {
        string album = Path.Combine(Application.persistentDataPath, "Album");
        Directory.CreateDirectory(album);
        File.Copy(path, Path.Combine(album, Path.GetFileName(path)), true);
    }
}
