using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's calls into the platform and Vuforia.
/// </summary>
public static class NativeBridge
{
    /// <summary>
    /// Shows the card's hint picture, bundle/card.png in the current course's folder, on the
    /// image.
    /// </summary>
    public static void HintCardTextLoad(Image image, string bundle, string card)
    {
        string path = AppPlatform.RuntimeAssetsPath + AppPlatform.GetModelPackageName() + "/" + Global.PackageType + "/" + bundle + "/" + card + ".png";
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(File.ReadAllBytes(path));
        tex.name = card;
        image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Stops Vuforia's object tracker, so no card is found any more.
    /// </summary>
    public static void DisableVuforiaTracker()
    {
        Vuforia.TrackerManager.Instance.GetTracker<Vuforia.ObjectTracker>().Stop();
    }

    /// <summary>
    /// Turns the AR camera off.
    /// </summary>
    public static void DisableVuforia()
    {
        if (Vuforia.VuforiaBehaviour.Instance != null)
        {
            Vuforia.VuforiaBehaviour.Instance.enabled = false;
        }
    }
}
