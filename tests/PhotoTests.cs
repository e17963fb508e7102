/*
 * Tests photo capture, the share image, saving to the save folder with archive.txt and an album
 * copy, paging and deleting the archive from C# and from Lua, and the DataEncrypt helpers. The
 * helpers paint the screen one colour, decode saved JPEG bytes, write placeholder photos for the
 * archive, and list the archive grid after a frame. Each test starts from Scene.LoadMain, which
 * gives it a new data folder and a freshly loaded main scene. A capture is only checked through
 * its effects: the preview texture, the share image bytes, the files on disk and the lines of
 * archive.txt.
 */
using System.IO;
using System.Linq;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhotoTests
{
    /// <summary>
    /// Three names begin with 2024 and one with 2023: in ArchiveFromLua, ReadArchiveInfo(0, 2024)
    /// lists only the first three and ReadArchiveInfo(0, 2023) only the last.
    /// </summary>
    private static readonly string[] Names = { "20240101000001", "20240101000002", "20240101000003", "20230101000001" };

    /// <summary>
    /// The size matters: the main capture halves 1280x720 to 640x360, while CaptureScreen keeps the
    /// full 1280 width.
    /// </summary>
    private static Texture2D Picture(Color c)
    {
        Texture2D t = new Texture2D(1280, 720);
        t.SetPixels(Enumerable.Repeat(c, 1280 * 720).ToArray());
        return t;
    }

    private static Texture2D Load(byte[] bytes)
    {
        // LoadImage resizes the 2x2 placeholder to the decoded image, and the assert fails the
        // test if the bytes are not a readable image.
        Texture2D t = new Texture2D(2, 2);
        Assert.True(t.LoadImage(bytes));
        return t;
    }

    // The last record's photo, after checking its watermarked copy and the album copy are there.
    private static Texture2D Saved(string data, string suffix = "")
    {
        // The record name is the first comma-separated field of the last archive line; the suffix
        // goes before ".jpg", so "W" selects the watermarked file while the album check always
        // uses the W name.
        string n = File.ReadAllLines(ShareUtil.GetSaveImgPath() + "/archive.txt").Last().Split(',')[0];
        Assert.True(File.Exists(data + "/Album/" + n + "W.jpg"));
        return Load(File.ReadAllBytes(ShareUtil.GetSaveImgPath() + "/" + n + suffix + ".jpg"));
    }

    private static void Photos()
    {
        // The folder is created here because nothing exists before the first save, as
        // CaptureScreenHidesPanelWaitsForSaveImgAndDisableDropsIt asserts; the 4x4 JPEGs exist
        // only so that deletions have files to remove.
        Directory.CreateDirectory(ShareUtil.GetSaveImgPath());
        foreach (string n in Names)
        {
            File.WriteAllBytes(ShareUtil.GetSaveImgPath() + "/" + n + ".jpg", new Texture2D(4, 4).EncodeToJPG());
        }
    }

    private static string Shown()
    {
        // The frame comes first so that grid changes made by the archive calls are applied; the
        // result is child names in hierarchy order, or "" for an empty grid.
        Host.Frame();
        return string.Join(" ", GameObject.Find("Canvas/ArchivePanel/Grid").transform.Cast<Transform>().Select(t => t.name));
    }

    /// <summary>
    /// The Capture button renders at half the screen size and saves on the click itself; screen
    /// shots read the live screen instead.
    /// </summary>
    [Fact]
    public void CaptureMainRendersHalfScreenAndSavesAtOnce()
    {
        string data = Scene.LoadMain();
        Host.SetScreen(Picture(Color.red));
        Button button = Scene.Find<Button>("Canvas/PhotoPanel/Capture");
        button.onClick.Invoke();
        Host.Frame();
        // 1280x720 halved gives the 640 preview width and the 360 share height.
        Assert.Equal(640, Scene.Find<RawImage>("Canvas/PhotoPanel/Preview").texture.width);
        Assert.Equal(360, Load(ShareUtil.GetShareImg()).height);
        Texture2D photo = Saved(data);
        Texture2D marked = Saved(data, "W");
        Assert.Equal(640, photo.width);
        Assert.True(photo.GetPixel(630, 5).r > 0.8f && photo.GetPixel(630, 5).g < 0.2f);
        // At x 630 the plain copy is still red while the watermarked copy is green, and at x 570
        // it is not green, so the mark changes pixels at the first point but not the second.
        Assert.True(marked.GetPixel(630, 5).g > 0.8f && marked.GetPixel(570, 5).g < 0.2f);

        int calls = 0;
        // With this callback registered, one click has run it once before any frame and twice
        // after one; by then three saves have each added a line to archive.txt.
        Scene.Find<VuforiaScreenCapture>("Canvas/PhotoPanel").SaveImg(() => calls++);
        button.onClick.Invoke();
        Assert.Equal(1, calls);
        Host.Frame();
        Assert.Equal(2, calls);
        Assert.Equal(3, File.ReadAllLines(ShareUtil.GetSaveImgPath() + "/archive.txt").Length);

        // then screen shots: they read the screen, and each drops the one before but not the camera's
        Host.SetScreen(Picture(Color.blue));
        VuforiaScreenCapture capture = Scene.Find<VuforiaScreenCapture>("Canvas/PhotoPanel");
        RawImage preview = Scene.Find<RawImage>("Canvas/PhotoPanel/Preview");
        // The camera's texture is kept to check that a later screen shot does not destroy it.
        Texture camera = preview.texture;
        capture.CaptureScreen();
        Host.Frame();
        Texture2D shot = (Texture2D)preview.texture;
        Assert.True(shot.GetPixel(5, 5).b > 0.8f);
        capture.CaptureScreen();
        Host.Frame();
        // Comparing a destroyed Unity object with == null gives true, so this checks that the
        // second shot destroyed the first shot's texture while leaving the camera's.
        Assert.True(shot == null && camera != null);
        shot = (Texture2D)preview.texture;
        button.onClick.Invoke();
        Host.Frame();
        // A Capture click also destroys the last screen shot.
        Assert.True(shot == null);
    }

    /// <summary>
    /// CaptureScreen hides the preview during capture, keeps the full width, writes nothing to disk
    /// until SaveImg, and loses the share image when the object is disabled.
    /// </summary>
    [Fact]
    public void CaptureScreenHidesPanelWaitsForSaveImgAndDisableDropsIt()
    {
        string data = Scene.LoadMain();
        Host.SetScreen(Picture(Color.blue));
        VuforiaScreenCapture capture = Scene.Find<VuforiaScreenCapture>("Canvas/PhotoPanel");
        GameObject preview = GameObject.Find("Canvas/PhotoPanel/Preview");
        capture.CaptureScreen();
        // The preview is hidden before CaptureScreen returns and is shown again only after the
        // frame that takes the shot.
        Assert.False(preview.activeSelf);
        Host.Frame();
        Assert.True(preview.activeSelf);
        Assert.Equal(1280, preview.GetComponent<RawImage>().texture.width);
        Assert.Equal(1280, Load(ShareUtil.GetShareImg()).width);
        Assert.False(Directory.Exists(ShareUtil.GetSaveImgPath()));

        bool called = false;
        capture.SaveImg(() => called = true);
        // With a shot pending, SaveImg runs its callback before it returns.
        Assert.True(called);
        Assert.True(Saved(data).GetPixel(5, 5).b > 0.8f);

        capture.gameObject.SetActive(false);
        Assert.Null(ShareUtil.GetShareImg());
    }

    /// <summary>
    /// Drives ArchiveManager through the Lua layer; the Lua list literal is built from Names with
    /// string.Join.
    /// </summary>
    [Fact]
    public void ArchiveFromLua()
    {
        Scene.LoadMain(true);
        Photos();
        LuaState lua = LuaClient.GetMainState();
        lua.DoString("a = ArchiveManager.Instance for _, n in ipairs({'" + string.Join("','", Names) + "'}) do a:WriteArchiveInfo(n, n .. '.jpg') end "
            + "a.NUMBER_OF_COLUMNS = 2 a:ReadArchiveInfo(0, 2024) a.currentOBJ = 'x' "
            + "print(a.NUMBER_OF_COLUMNS, a.showPanel, a.currentOBJ, a == MSingleton_ArchiveManager.Instance, tostring(a))");
        // The printed tab-separated line shows that showPanel is the Grid object, that a field set
        // from Lua is seen, that Instance is the same object as
        // MSingleton_ArchiveManager.Instance, and what tostring gives.
        Assert.Equal("2\tGrid (UnityEngine.GameObject)\tx\ttrue\tArchivePanel (ArchiveManager)", Scene.Log.Last());
        Assert.Equal("20240101000001 20240101000002", Shown());
        lua.DoString("a:NextPage()");
        Assert.Equal("20240101000003", Shown());
        lua.DoString("a:NextPage()");
        // With NUMBER_OF_COLUMNS 2 a page holds two names; NextPage on the last page keeps showing
        // it.
        Assert.Equal("20240101000003", Shown());
        lua.DoString("a:PreviousPage()");
        Assert.Equal("20240101000001 20240101000002", Shown());
        lua.DoString("a:ReadArchiveInfo(5, 2024) a:NextPage()");
        // Starting at page 5, past the last page, then going on leaves the grid empty.
        Assert.Equal("", Shown());

        lua.DoString("a:ReadArchiveInfo(0, 2023) a:DeleteArchiveInfo('20230101000001') a:DeleteArchivaAndFile('20240101000001')");
        // DeleteArchiveInfo removes only the record, so the 2023 file stays and the grid still
        // shows its name; DeleteArchivaAndFile also removes the JPEG, which leaves 2 of the 4
        // lines.
        Assert.Equal("20230101000001", Shown());
        Assert.False(File.Exists(ShareUtil.GetSaveImgPath() + "/20240101000001.jpg"));
        Assert.True(File.Exists(ShareUtil.GetSaveImgPath() + "/20230101000001.jpg"));
        Assert.Equal(2, File.ReadAllLines(ShareUtil.GetSaveImgPath() + "/archive.txt").Length);
        lua.DoString("a:DestroyOBJ() a.showPanel = nil print(pcall(a.ReadArchiveInfo, a, 1))");
        Assert.Equal("", Shown());
        Assert.Null(Scene.Find<ArchiveManager>("Canvas/ArchivePanel").showPanel);
        // Calling ReadArchiveInfo with one argument instead of two raises a Lua error that pcall
        // returns as false and the message.
        Assert.Equal("false\texpected 3 arguments, got 2", Scene.Log.Last());
    }

    /// <summary>
    /// The static DataEncrypt calls act on ArchiveManager.Instance: paging its grid and deleting
    /// the file and record named by currentOBJ.
    /// </summary>
    [Fact]
    public void DataEncryptPagesDeletesHashesAndMasks()
    {
        Scene.LoadMain();
        Photos();
        ArchiveManager archive = ArchiveManager.Instance;
        foreach (string n in Names)
        {
            archive.WriteArchiveInfo(n, n + ".jpg");
        }
        archive.NUMBER_OF_COLUMNS = 2;
        archive.ReadArchiveInfo(0, 2024);
        DataEncrypt.NextPage();
        Assert.Equal("20240101000003", Shown());
        DataEncrypt.PreviousPage();
        Assert.Equal("20240101000001 20240101000002", Shown());
        archive.currentOBJ = "20240101000002";
        DataEncrypt.DeletOBJ();
        Assert.False(File.Exists(ShareUtil.GetSaveImgPath() + "/20240101000002.jpg"));
        Assert.DoesNotContain("20240101000002,20240101000002.jpg", File.ReadAllLines(ShareUtil.GetSaveImgPath() + "/archive.txt"));

        // This is the MD5 digest of "abc" in lowercase hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", DataEncrypt.Md5Sum("abc"));
        // ReplaceNum keeps the first three characters and stars the rest, except that an
        // 11-character string also keeps its last three: "13812345678" gives 3 kept, 5 stars, 3
        // kept; "12345" gives "123**"; "12" is too short to change.
        Assert.Equal("138*****678", DataEncrypt.ReplaceNum("13812345678"));
        Assert.Equal("123**", DataEncrypt.ReplaceNum("12345"));
        Assert.Equal("12", DataEncrypt.ReplaceNum("12"));
    }
}
