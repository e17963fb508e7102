/*
 * Tests TouchAction, whose static fields hold the selected model, scale, rotation step, gesture
 * state and move mode, against simulated fingers. Each Touch call sets the active fingers and runs
 * a frame, so a press and then an empty call make a tap. Begin sets the package before the main
 * scene loads, then resets the static gesture state and the target, because they survive between
 * tests. Results are read from transforms, spawned effects and the log lines that the Lua layer
 * prints.
 */
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TouchTests
{
    private static GameObject Obj(string name)
    {
        return GameObject.Find(name);
    }

    private static Vector2 At(string name)
    {
        // Projects the object's world position through the main camera to get the screen point a
        // finger would press.
        Vector3 p = Camera.main.WorldToScreenPoint(Obj(name).transform.position);
        return new Vector2(p.x, p.y);
    }

    private static void Touch(params Vector2[] fingers)
    {
        Host.SetTouches(fingers);
        Host.Frame();
    }

    private static GameObject Begin(bool lua, string package, string target)
    {
        Global.PackageType = package;
        Scene.LoadMain(lua);
        TouchAction.touchCondition = TouchCondition.DEFAULT;
        TouchAction.rotateIndex = 1;
        TouchAction.tarVect = 1.75f;
        // Begin sets tarVect to 1.75 after Scene.Start has reset it to 1, so tests see 1.75.
        return TouchAction.targetObj = target == null ? null : Obj(target);
    }

    /// <summary>
    /// A tap on a model selects it and calls Lua with the package name; in the qiquhaiyang_ppl
    /// package it plays a bubble effect instead.
    /// </summary>
    [Fact]
    public void TapOnModelTargetsItAndCallsLuaOrPlaysEffect()
    {
        Begin(true, "zhiwuwangguo", null);
        foreach (string card in Program.Cards)
        {
            // Every card is marked tracked so that its model can be hit.
            Host.SetTargetStatus(card, Vuforia.TrackableBehaviour.Status.TRACKED);
        }
        Touch(At("Lion_Parent"));
        Touch();
        Assert.Equal("Lion_Parent", TouchAction.targetObj.name);
        Assert.Contains("VuforiaUtil.TouchClickAction\tzhiwuwangguo\tLion_Parent (UnityEngine.GameObject)", Scene.Log);

        // a release over another collider is no tap
        Touch(At("Meat_Parent"));
        Touch(At("Lion_Parent"));
        Touch();
        // The press on Meat followed by a release over Lion adds no second click log.
        Assert.Single(Scene.Log, l => l.StartsWith("VuforiaUtil.TouchClickAction"));

        Global.PackageType = "qiquhaiyang_ppl";
        Touch(At("Jellyfish_prefab_Parent"));
        Touch();
        GameObject fx = Obj("effect_dianji_qipao_effect(Clone)");
        Assert.Equal("Jellyfish_prefab", fx.transform.parent.name);
        Assert.True(fx.GetComponent<ParticleSystem>().isPlaying);
        Assert.DoesNotContain(Scene.Log, l => l.Contains("qiquhaiyang_ppl"));
        Host.Frames(61);
        // The effect sits under the prefab child and is destroyed within 61 frames.
        Assert.True(fx == null);
    }

    /// <summary>
    /// A ground tap with no target does nothing; with a target it places a click marker, walks the
    /// target there, logs the start and the end of the walk, and then resets the rotation.
    /// </summary>
    [Fact]
    public void TapOnGroundWalksTargetThere()
    {
        Begin(true, "zhiwuwangguo", null);
        // no target yet: the tap sends nothing walking and leaves no click pending
        Touch(new Vector2(640, 150));
        Touch();
        Assert.Equal(TouchCondition.DEFAULT, TouchAction.touchCondition);

        GameObject jelly = TouchAction.targetObj = Obj("Jellyfish_prefab_Parent");
        Vector3 start = jelly.transform.position;
        Touch(new Vector2(640, 150));
        Touch();
        GameObject fx = Obj("ClickEffect(Clone)");
        Assert.Equal("ClickPanel", fx.transform.parent.name);
        Assert.Contains("VuforiaUtil.TouchMoveAction\tzhiwuwangguo\tJellyfish_prefab_Parent (UnityEngine.GameObject)\ttrue", Scene.Log);
        Host.Frames(30);
        // After 30 frames the target has moved exactly 1 unit from where it started.
        Assert.Equal(1f, Vector3.Distance(start, jelly.transform.position), 3);
        Host.Frames(100);
        Assert.True(Vector3.Distance(fx.transform.position, jelly.transform.position) < 0.1f);
        Assert.False(fx.activeSelf);
        Assert.Equal("VuforiaUtil.TouchMoveAction\tzhiwuwangguo\tJellyfish_prefab_Parent (UnityEngine.GameObject)\tfalse", Scene.Log[Scene.Log.Count - 1]);
        Assert.Equal(Quaternion.Euler(-90, 0, 180).ToString(), jelly.transform.localRotation.ToString());

        Global.PackageType = "yeshengshijie";
        Touch(new Vector2(900, 150));
        Touch();
        Host.Frames(200);
        // In the yeshengshijie package the target ends 0.1 to 0.3 above the marker.
        Assert.InRange(jelly.transform.position.y - fx.transform.position.y, 0.1f, 0.3f);
    }

    /// <summary>
    /// With rotateIndex 2, a 10-pixel drag to the right leaves the lion at 340 degrees about y; the
    /// jellyfish turns about z instead.
    /// </summary>
    [Fact]
    public void HoldAndMoveTurnsTargetUntilRelease()
    {
        GameObject lion = Begin(false, "zhiwuwangguo", "Lion_Parent");
        TouchAction.rotateIndex = 2;
        Touch(new Vector2(100, 600));
        Touch(new Vector2(110, 600));
        Assert.Equal(340f, lion.transform.eulerAngles.y, 3);
        Touch();
        Assert.Equal(TouchCondition.DEFAULT, TouchAction.touchCondition);

        GameObject jelly = TouchAction.targetObj = Obj("Jellyfish_prefab_Parent");
        Touch(new Vector2(100, 600));
        Touch(new Vector2(110, 600));
        Assert.Equal(340f, jelly.transform.eulerAngles.z, 3);
    }

    /// <summary>
    /// In click mode two fingers scale the target; in draw mode the same gesture moves it.
    /// </summary>
    [Fact]
    public void TwoFingersPinchInClickModeDragInDrawMode()
    {
        GameObject lion = Begin(false, "zhiwuwangguo", "Lion_Parent");
        TouchAction.moveMode = MoveMode.CLICKMODE;
        Vector2 a = new Vector2(540, 600), d = new Vector2(10, 0);
        Touch(a);
        Touch(a, a + d * 20);
        Touch(a - d, a + d * 21);
        Touch(a - d * 6, a + d * 38);
        // The finger distance goes 200, 220, 440 pixels; the scale in tarVect and on the model is
        // then 2.
        Assert.Equal(2f, TouchAction.tarVect, 4);
        Assert.Equal(2f, lion.transform.localScale.x, 4);
        Touch(a - d * 50, a + d * 70);
        // A 1200-pixel spread gives 2.5.
        Assert.Equal(2.5f, lion.transform.localScale.x, 4);
        Touch();
        // The extra frame after release is needed before the state returns to DEFAULT.
        Host.Frame();
        Assert.Equal(TouchCondition.DEFAULT, TouchAction.touchCondition);

        TouchAction.moveMode = MoveMode.DRAWMODE;
        Vector2 from = At("Lion_Parent");
        Touch(a);
        Touch(a, a + d * 20);
        Touch(a + d, a + d * 21);
        Touch(a + d * 4, a + d * 24);
        // Both fingers move 30 pixels while keeping their 200-pixel gap, so the model's screen
        // point moves 30 pixels and its scale stays 2.5.
        Assert.True(Vector2.Distance(from + d * 3, At("Lion_Parent")) < 0.01f);
        Assert.Equal(2.5f, lion.transform.localScale.x, 4);
    }

    /// <summary>
    /// Static fields and enums can be read and set from Lua, and a TouchAction instance passed to
    /// Lua exposes its raycaster and event system.
    /// </summary>
    [Fact]
    public void LuaReadsAndWritesTouchActionAndEnums()
    {
        Begin(true, "zhiwuwangguo", "Lion_Parent");
        LuaState lua = LuaClient.GetMainState();
        lua.DoString("print(TouchAction.targetObj, TouchAction.tarVect, TouchAction.rotateIndex, TouchAction.touchCondition, TouchAction.moveMode)");
        // Enums print by name, and the values show the state left by Begin.
        Assert.Equal("Lion_Parent (UnityEngine.GameObject)\t1.75\t1\tDEFAULT\tDRAWMODE", Scene.Log[Scene.Log.Count - 1]);
        lua.DoString("TouchAction.moveMode = MoveMode.IntToEnum(0) TouchAction.touchCondition = TouchCondition.IntToEnum(3) TouchAction.tarVect = 2 TouchAction.rotateIndex = -1 TouchAction.targetObj = nil");
        Assert.Equal(MoveMode.CLICKMODE, TouchAction.moveMode);
        Assert.Equal(TouchCondition.SIZE, TouchAction.touchCondition);
        Assert.Equal(2f, TouchAction.tarVect);
        Assert.Equal(-1, TouchAction.rotateIndex);
        Assert.Null(TouchAction.targetObj);

        lua.DoString("function TouchInfo(t, u) return t.graphicRaycaster, t.eventSystem, t == u, tostring(t), MoveMode.DRAWMODE == MoveMode.IntToEnum(1) end");
        TouchAction ta = Scene.Find<TouchAction>("_TouchAction");
        object[] r = lua.GetFunction("TouchInfo").Call(ta, ta);
        Assert.Same(Scene.Find<GraphicRaycaster>("Canvas"), r[0]);
        Assert.Same(Scene.Find<EventSystem>("EventSystem"), r[1]);
        // The range r[2..] compares the last three results: identity, tostring and enum equality.
        Assert.Equal(new object[] { true, "_TouchAction (TouchAction)", true }, r[2..]);
    }

    /// <summary>
    /// A string assigned to a number field raises a Lua error that pcall catches, and the field
    /// keeps its old value.
    /// </summary>
    [Fact]
    public void WrongArgumentIsLuaErrorThatPcallCatches()
    {
        Begin(true, "zhiwuwangguo", null);
        LuaState lua = LuaClient.GetMainState();
        lua.DoString("print(pcall(function() TouchAction.tarVect = 'far' end)) print(TouchAction.tarVect)");
        Assert.Matches("^false\t.*bad argument #2 \\(number expected, got string\\)$", Scene.Log[Scene.Log.Count - 2]);
        Assert.Equal("1.75", Scene.Log[Scene.Log.Count - 1]);
    }
}
