using System.IO;
using UnityEngine;

/// <summary>
/// Writes the picture waiting to be shared with the watermark in its bottom right corner.
/// </summary>
public class Watermark : MSingleton<Watermark>
{
    /// <summary>
    /// The watermark picture's resource name.
    /// </summary>
    private string markName = "Watermark";

    /// <summary>
    /// Writes the picture as JPG to dir + name.
    /// </summary>
    public void ScreenPicture(string dir, string name)
    {
        Texture2D photo = new Texture2D(2, 2);
        photo.LoadImage(ShareUtil.GetShareImg());
        Texture2D mark = Resources.Load<Texture2D>(markName);

        int left = photo.width - mark.width;
        for (int x = 0; x < mark.width; x++)
        {
            for (int y = 0; y < mark.height; y++)
            {
                Color c = mark.GetPixel(x, y);
                photo.SetPixel(left + x, y, Color.Lerp(photo.GetPixel(left + x, y), c, c.a));
            }
        }
        photo.Apply();
        File.WriteAllBytes(dir + name, photo.EncodeToJPG());
    }
}
