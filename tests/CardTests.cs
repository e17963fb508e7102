/*
 * Checks the picture-card features of the main scene: models shown and hidden as targets are found
 * or lost, voices in interaction mode, the viewfinder made when the scene loads, and colour
 * recognition on the camera picture. Statuses go in through Host.SetTargetStatus, and results are
 * read from components and from Scene.Log lines.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class CardTests
{
    [Fact]
    public void FoundShowsTheModelAndLostHidesIt()
    {
        Scene.LoadMain(true);
        GameObject lion = GameObject.Find("Lion");
        Renderer body = Scene.Find<Renderer>("Lion/Lion_Parent/Lion/Body");
        Collider collider = Scene.Find<Collider>("Lion/Lion_Parent");
        // Before any status report, the model's renderer and collider start disabled.
        Assert.False(body.enabled || collider.enabled);
        // The AudioSource is added so the lost handling can be seen removing it.
        lion.AddComponent<AudioSource>();
        // Neither found nor lost counts as lost.
        Host.SetTargetStatus("Lion", TrackableBehaviour.Status.LIMITED);
        Host.Frame();
        Assert.False(body.enabled || collider.enabled);
        Assert.Null(lion.GetComponent<AudioSource>());
        Assert.Contains("VuforiaUtil.OnTrackingLost\tLion", Scene.Log);

        // The collider's object is switched off and no frame runs, yet the found handling must set
        // the collider enabled during the report itself.
        collider.gameObject.SetActive(false);
        Host.SetTargetStatus("Lion", TrackableBehaviour.Status.EXTENDED_TRACKED);
        Assert.True(body.enabled && collider.enabled);
        Assert.Contains("VuforiaUtil.TrackingFoundInitial\tLion", Scene.Log);

        Host.SetTargetStatus("Lion", TrackableBehaviour.Status.NO_POSE);
        // While the tracker is stopped, the stub drops found reports, so the TRACKED report leaves
        // the body hidden.
        NativeBridge.DisableVuforiaTracker();
        Host.SetTargetStatus("Lion", TrackableBehaviour.Status.TRACKED);
        Assert.False(body.enabled);
    }

    [Fact]
    public void KnownCardPlaysItsVoiceInInteractionMode()
    {
        string dir = Scene.LoadMain() + "/RuntimeAssets/Models/" + Global.PackageType;
        Directory.CreateDirectory(dir);
        // The relationship JSON goes into the package's model folder before StartLoad and lists
        // Meat and Bone as Lion's additional cards.
        File.WriteAllText(dir + "/" + Global.ModIntName, "{\"name\":\"zoo\",\"relationship\":[{\"MainCardName\":\"Lion\",\"AdditCardName_01\":\"Meat\","
            + "\"AdditCardName_02\":\"Bone\",\"ActionModelName_01\":\"Eat\",\"ActionModelName_02\":\"Bite\"}]}");
        JsonParsing json = Scene.Find<JsonParsing>("Canvas/QuizPanel");
        json.mod = Modle.modelInteraction;
        json.StartLoad(null);
        GameObject jelly = GameObject.Find("Jellyfish_prefab"), meat = GameObject.Find("Meat");
        Host.SetTargetStatus("Meat", TrackableBehaviour.Status.TRACKED);
        // Meat, found on its own, gets no voice.
        Assert.Null(meat.GetComponent<AudioSource>());

        AudioSourceControl.Instance.AudioPlay(jelly, "Jellyfish_prefab_Voice");
        AudioSourceControl.Instance.AudioPlay(meat, "Meat_Voice");
        // Finding Lion must start its own voice and stop the two that are playing.
        Host.SetTargetStatus("Lion", TrackableBehaviour.Status.TRACKED);
        AudioSource voice = GameObject.Find("Lion").GetComponent<AudioSource>();
        Assert.True(voice.isPlaying);
        Assert.Equal("Lion_Voice", voice.clip.name);
        Assert.False(jelly.GetComponent<AudioSource>().isPlaying || meat.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ViewfinderReplacesTheOldTakeCardBeforeTheCamera()
    {
        Scene.Start();
        GameObject old = new GameObject("TakeCard");
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        SceneManager.LoadSceneAsync("main", LoadSceneMode.Additive);
        Host.Frame();
        Transform take = GameObject.Find("TakeCard").transform;
        // Unity's equality makes a destroyed object compare equal to null, so the old TakeCard was
        // destroyed within the frame.
        Assert.True(old == null);
        Assert.Equal(GameObject.Find("ARCamera/Camera").transform, take.parent);
        Assert.Equal(new Vector3(0, 0, 5), take.position);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.focusMode);
    }

    /// <summary>The main scene with a camera picture red at the bottom left, green at the top left, blue on the right.</summary>
    private static CameraPointColorRecognize Recognizer()
    {
        Scene.LoadMain();
        Texture2D picture = new Texture2D(100, 100);
        for (int i = 0; i < 10000; i++)
        {
            // Pixel i sits at x=i%100, y=i/100; x of 50 or more is blue, otherwise y below 50 is
            // red and the rest green, e.g. i=5020 gives x=20, y=50, green.
            picture.SetPixel(i % 100, i / 100, i % 100 >= 50 ? Color.blue : i / 100 < 50 ? Color.red : new Color(0, 1, 0));
        }
        Host.SetScreen(picture);
        return CameraPointColorRecognize.Instance;
    }

    [Fact]
    public void ColourAtAPointIsRecognisedAfterFiveFrames()
    {
        Scene.Start();
        Assert.False(CameraPointColorRecognize.Instance.enabled);
        CameraPointColorRecognize c = Recognizer();
        // On the 100-pixel picture, left falls in the red quarter and middle lies on the border
        // between red and blue.
        Vector2 left = new Vector2(0.2f, 0.25f), middle = new Vector2(0.495f, 0.25f);
        Color dark = new Color(0.5f, 0, 0);
        // Four frames are not enough; the answer comes after the fifth.
        Host.Frames(4);
        Assert.False(c.RecognizePosColor(left, Color.red, 0));
        Host.Frame();
        Assert.True(c.RecognizePosColor(left, Color.red, 0));
        Assert.False(c.RecognizePosColor(left, Color.blue, 0));
        // hue 357 is 3 from red's 0
        Assert.True(c.RecognizePosColor(left, new Color(1, 0, 0.05f), 0));
        Assert.True(c.RecognizePosColor(new Vector2(1, 0.5f), Color.blue, 0));

        // Dark red fails by default; a first setting of 0.3, or -1 in every argument, lets it
        // match.
        Assert.False(c.RecognizePosColor(left, dark, 0));
        c.SetRecognize(0.3f, -1, -1, -1);
        Assert.True(c.RecognizePosColor(left, dark, 0));
        c.SetRecognize(-1, -1, -1, -1);
        Assert.True(c.RecognizePosColor(left, dark, 0));

        // Half of the 10 columns sampled are blue; then one of 3.
        Assert.True(c.RecognizePosColor(middle, Color.blue, 0));
        c.SetPixelArea(3);
        Assert.False(c.RecognizePosColor(middle, Color.blue, 0));
    }

    [Fact]
    public void ScreenColourComesBackAHundredTimesTheLastMarked()
    {
        string got = string.Empty;
        // Each reading appends r for red and ! when flagged last, so the expected string means 100
        // readings with only the hundredth marked.
        Recognizer().GetScreenColor(new Vector2(0.25f, 0.25f), (colour, last) => got += (colour.Equals(Color.red) ? "r" : "?") + (last ? "!" : ""));
        Host.Frame();
        Assert.Equal(new string('r', 100) + "!", got);
        // a later screen shot reads the screen again, not the colour's render texture
        Scene.Find<VuforiaScreenCapture>("Canvas/PhotoPanel").CaptureScreen();
        Host.Frame();
        // Pixel (75,75) lies in the blue half, so the preview shows the screen picture.
        Assert.Equal(Color.blue, ((Texture2D)Scene.Find<RawImage>("Canvas/PhotoPanel/Preview").texture).GetPixel(75, 75));
    }
}
