// The host's part of the Unity player: builds the Startup and main scenes in code (no scene files), runs
// frames and types the device's input from stdin. Tests use the same builders.
using System;
using System.Collections.Generic;
using System.IO;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

public static class Program
{
    /// <summary>The picture cards of the main scene; the first two are main cards, the last an additional card.</summary>
    public static readonly string[] Cards = { "Lion", "Jellyfish_prefab", "Meat" };

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "PersistentData");
        StandInServer.Start(Application.persistentDataPath, new Uri(Global.ServerConfig.GetString("Server", "host", string.Empty)).Port);
        string line;
        // Reading ends at end of input, when ReadLine gives null, or at a line that trims to
        // "quit"; every other line is trimmed before it is dispatched.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // An exception from one command is printed and the loop goes on. For example, "click"
            // on a name GameObject.Find cannot find gets null and throws, but the session does not
            // end.
            try
            {
                Command(line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        // Quit and Stop run only after the command loop has ended, in this order.
        Host.Quit();
        StandInServer.Stop();
    }

    /// <summary>Resets the engine, registers the scenes and loads Startup, as the player starts the game.</summary>
    public static void Start(string dataFolder)
    {
        Host.Reset();
        Host.SetDataFolder(dataFolder);
        Host.RegisterScene("Startup", BuildStartup);
        Host.RegisterScene("main", BuildMain);
        SceneManager.LoadSceneAsync("Startup", LoadSceneMode.Single);
    }

    /// <summary>
    /// The first word picks the command and everything after the first space is arg. Arg is also
    /// split into numbers, where a word that does not parse as a float becomes 0, so "touch 100
    /// abc" gives n = [100, 0].
    /// </summary>
    private static void Command(string line)
    {
        string[] a = line.Split(new char[] { ' ' }, 2);
        string arg = a.Length > 1 ? a[1] : string.Empty;
        float[] n = Array.ConvertAll(arg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), s => float.TryParse(s, out float f) ? f : 0);
        switch (a[0])
        {
            case "frames":
                // "frames" with no number leaves n empty, so n[0] throws and Main prints the
                // error.
                Host.Frames((int)n[0]);
                break;
            case "touch":
                // Four or more numbers make two touches from the first four, and fewer make one
                // touch from the first two; "touch 10" has only n[0], so n[1] throws. One frame
                // then runs so the touch is seen.
                Host.SetTouches(n.Length >= 4 ? new Vector2[] { new Vector2(n[0], n[1]), new Vector2(n[2], n[3]) } : new Vector2[] { new Vector2(n[0], n[1]) });
                Host.Frame();
                break;
            case "release":
                // With no positions the touches are cleared, and the following frame sees no
                // touch.
                Host.SetTouches();
                Host.Frame();
                break;
            case "found":
            case "lost":
                // Both words share this branch: "found" sets TRACKED and "lost" sets NO_POSE on
                // the target named by arg.
                Host.SetTargetStatus(arg, a[0] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NO_POSE);
                // Reports, right after the status change and before any frame runs, whether the
                // first Renderer under the target, inactive children included, is enabled.
                Console.WriteLine(arg + " renderers " + (GameObject.Find(arg).GetComponentsInChildren<Renderer>(true)[0].enabled ? "on" : "off"));
                break;
            case "click":
                // Invokes the button's onClick listeners directly, without going through the
                // EventSystem or any pointer input.
                GameObject.Find(arg).GetComponent<Button>().onClick.Invoke();
                break;
            case "lua":
                // Arg is run as Lua code in the main Lua state.
                LuaClient.GetMainState().DoString(arg);
                break;
            case "bubbles":
                BubbleEmitter emitter = GameObject.Find("BubbleEmitter").GetComponent<BubbleEmitter>();
                // Removing before adding keeps repeated "bubbles" commands from registering
                // BubbleTapped more than once.
                emitter.RemoveClickEvnt(BubbleTapped);
                emitter.AddClickEvent(BubbleTapped);
                emitter.StartEmit();
                // Prints each bubble's state and its screen position through Camera.main, which
                // gives the numbers a following "touch X Y" can aim at.
                foreach (Bubble b in emitter.GetComponentsInChildren<Bubble>())
                {
                    Console.WriteLine(b.name + " " + b.state + " at " + Camera.main.WorldToScreenPoint(b.transform.position));
                }
                break;
            default:
                // Any unknown word, an empty line included, prints the list of commands.
                Console.WriteLine("commands: frames N | touch X Y [X2 Y2] | release | found NAME | lost NAME | click PATH | lua CODE | bubbles | quit");
                break;
        }
    }

    private static void BubbleTapped(int type)
    {
        Debug.Log("bubble tapped: " + type);
    }

    /// <summary>
    /// Creates the named object under parent, or at the scene root when parent is null, and adds
    /// each component type in the order given. SetParent with worldPositionStays false keeps the
    /// local transform as created.
    /// </summary>
    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    public static void BuildStartup()
    {
        GameObject logo = Make("Logo", null, typeof(Image), typeof(ShowLogo));
        // ShowLogo's img field is wired to the Image added on the same object.
        logo.GetComponent<ShowLogo>().img = logo.GetComponent<Image>();
    }

    /// <summary>
    /// Builds the main scene in code. It lays out the AR camera with the MainCamera-tagged Camera,
    /// so Camera.main finds it, then the card targets, the ground, the UI canvas and panels, touch
    /// input and bubbles. Last come the registered resources and a disabled Launcher.
    /// </summary>
    public static void BuildMain()
    {
        GameObject ar = Make("ARCamera", null, typeof(VuforiaBehaviour));
        GameObject cam = Make("Camera", ar.transform, typeof(Camera));
        cam.tag = "MainCamera";
        Make("BackgroundPlane", cam.transform, typeof(MeshRenderer));
        Make("CreatEmpty", null, typeof(CreatEmpty));

        // For card i, x = i * 1.5 - 1.5 gives -1.5, 0 and 1.5 at z 6. Indices 0 and 1 are tagged
        // TheMainCard and index 2 AdditCard.
        for (int i = 0; i < Cards.Length; i++)
        {
            GameObject target = Make(Cards[i], null, typeof(TrackableBehaviour), typeof(CLBMTrackableEventHandler));
            target.tag = i < 2 ? "TheMainCard" : "AdditCard";
            target.transform.localPosition = new Vector3(i * 1.5f - 1.5f, 0, 6);
            GameObject parent = Make(Cards[i] + "_Parent", target.transform, typeof(SphereCollider));
            parent.layer = 8;
            // The inner Make builds a model object named after the card under card_Parent, and
            // Body with its SkinnedMeshRenderer goes under that model.
            Make("Body", Make(Cards[i], parent.transform).transform, typeof(SkinnedMeshRenderer));
        }
        GameObject panel = Make("ClickPanel", null);
        panel.transform.localPosition = new Vector3(0, -1, 6);
        GameObject ground = Make("Ground", panel.transform, typeof(BoxCollider));
        ground.GetComponent<BoxCollider>().size = new Vector3(10, 0.1f, 10);
        // Ground is a 10 by 0.1 by 10 box on layer 8, the same layer as the card colliders, placed
        // under ClickPanel at (0, -1, 6).
        ground.layer = 8;

        GameObject canvas = Make("Canvas", null, typeof(Canvas), typeof(GraphicRaycaster));
        canvas.tag = "MainCanvas";
        GameObject quiz = Make("QuizPanel", canvas.transform);
        Make("QuestionText", Make("Test", quiz.transform).transform, typeof(Text));
        // Find("Test") returns the Test object made just above, so Judge sits beside QuestionText
        // under Test.
        GameObject judge = Make("Judge", quiz.transform.Find("Test"));
        Make("Judge_Yes", judge.transform, typeof(Image));
        Make("Judge_Wrong", judge.transform, typeof(Image));
        // Nests QuizPanel/Study/Top/HintCard, and the loop below gives HintCard three Image
        // children.
        GameObject hint = Make("HintCard", Make("Top", Make("Study", quiz.transform).transform).transform);
        foreach (string card in new string[] { "MainCard", "AdditCard_01", "AdditCard_02" })
        {
            Make(card, hint.transform, typeof(Image));
        }
        quiz.AddComponent<JsonParsing>();

        GameObject birthday = Make("BirthdayPanel", canvas.transform);
        Make("Placeholder", Make("BirthdayInputField", Make("Birthday", birthday.transform).transform).transform, typeof(Text));
        GameObject picker = Make("AgeChoice", birthday.transform);
        Make("AgeChoice_btn", picker.transform, typeof(Button));
        foreach (string item in new string[] { "YearItem", "MonthItem", "DayItem" })
        {
            Make(item, picker.transform, typeof(DateControl));
        }
        picker.AddComponent<AgeChoice>();

        GameObject photo = Make("PhotoPanel", canvas.transform);
        Make("Preview", photo.transform, typeof(RawImage));
        // The Capture button's onClick calls CaptureMain on the VuforiaScreenCapture added to
        // PhotoPanel in this same statement.
        Make("Capture", photo.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(photo.AddComponent<VuforiaScreenCapture>().CaptureMain);
        GameObject archive = Make("ArchivePanel", canvas.transform);
        // showPanel is set to the Grid child, which ReadArchiveInfo uses as the parent of the
        // shown photos.
        archive.AddComponent<ArchiveManager>().showPanel = Make("Grid", archive.transform);

        Make("EventSystem", null, typeof(EventSystem));
        Make("_TouchAction", null, typeof(TouchAction));
        GameObject bubbles = Make("BubbleEmitter", null);
        bubbles.transform.localPosition = new Vector3(0, -2, 8);
        BubbleEmitter emitter = bubbles.AddComponent<BubbleEmitter>();
        emitter.colorBubblePrefab = new List<GameObject>();
        // Adds four coloured bubble prefabs, Bubble_1 to Bubble_4, in order, and the white one is
        // set after the loop.
        for (int i = 1; i <= 4; i++)
        {
            emitter.colorBubblePrefab.Add(BubblePrefab("Bubble_" + i));
        }
        emitter.whiteBubblePrefab = BubblePrefab("Bubble_White");

        Prefab("ClickEffect", typeof(MeshRenderer));
        Prefab("effect_dianji_qipao_effect", typeof(ParticleSystem));
        Texture2D mark = new Texture2D(64, 32);
        // ConvertAll ignores the default colours of the new array and fills all 64 * 32 pixels
        // with white.
        mark.SetPixels(Array.ConvertAll(new Color[64 * 32], c => Color.white));
        Host.RegisterResource("Watermark", mark);

        Make("Launcher", null, typeof(Launcher)).GetComponent<Launcher>().enabled = false;
    }

    /// <summary>
    /// Builds the object at the scene root and registers it as a resource under its own name; the
    /// object also stays in the built scene.
    /// </summary>
    private static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = Make(name, null, components);
        Host.RegisterResource(name, go);
        return go;
    }

    /// <summary>A bubble: its collider, the effect it breaks with and its ball.</summary>
    private static GameObject BubblePrefab(string name)
    {
        GameObject bubble = Prefab(name, typeof(SphereCollider));
        // The effect and the ball are children of the bubble, so they move with its collider.
        Make("Effect_QiPao_posui", bubble.transform, typeof(ParticleSystem));
        Make("Ball", bubble.transform, typeof(MeshRenderer));
        return bubble;
    }
}
