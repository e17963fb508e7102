/*
 * Drives the main scene's bubble emitter frame by frame through Host and checks its Bubble
 * children by state (Move, Brokening, Broken), position, scale, visibility and the pop sound.
 * Tests index the bubbles as they are collected under the emitter, inactive ones included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using S = Bubble.BubbleState;

public class BubbleTests
{
    private static BubbleEmitter Emitter(out Bubble[] all)
    {
        Scene.LoadMain();
        BubbleEmitter e = Scene.Find<BubbleEmitter>("BubbleEmitter");
        // Passing true keeps inactive bubbles in the array, so each bubble keeps a fixed index.
        all = e.GetComponentsInChildren<Bubble>(true);
        return e;
    }

    private static int Active(Bubble[] all)
    {
        return all.Count(b => b.gameObject.activeSelf);
    }

    private static bool Popped()
    {
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip.name == "bubble_broken");
    }

    /// <summary>Taps b's screen point once b is the first bubble there and moving.</summary>
    private static void Tap(Bubble b)
    {
        Vector3 p = Vector3.zero;
        RaycastHit hit;
        // Waits at most 3000 frames until b moves and a ray from its screen point, on layer 9
        // only, hits b first; p starts at the origin and follows b after each frame.
        for (int i = 0; i < 3000 && (b.state != S.Move || !Physics.Raycast(Camera.main.ScreenPointToRay(p), out hit, 100, 1 << 9) || hit.transform != b.transform); i++)
        {
            Host.Frame();
            p = Camera.main.WorldToScreenPoint(b.transform.position);
        }
        // A touch held for one frame and then released must leave b breaking.
        Host.SetTouches(p);
        Host.Frame();
        Host.SetTouches();
        Host.Frame();
        Assert.Equal(S.Brokening, b.state);
    }

    [Fact]
    public void BubblesComeOutOneASecondRiseTurnBreakAtTopAndStartAgain()
    {
        Bubble[] all;
        Emitter(out all).StartEmit();
        int[] frames = new int[12];
        int restarts = 0;
        for (int f = 0; f < 1450; f++)
        {
            S[] was = all.Select(b => b.state).ToArray();
            float[] y = all.Select(b => b.transform.localPosition.y).ToArray();
            Host.Frame();
            // At f=15, 45 and so on up to 315 the count is f/30+1, e.g. f=45 gives 2, so one more
            // bubble comes out every 30 frames.
            if (f % 30 == 15 && f < 330)
            {
                Assert.Equal(f / 30 + 1, Active(all));
            }
            for (int i = 0; i < 12; i++)
            {
                Bubble b = all[i];
                Vector3 p = b.transform.localPosition;
                int n = frames[i];
                // frames[i] counts frames in the current state and resets to 1 on a change; n
                // keeps the count the old state reached.
                frames[i] = b.state == was[i] ? n + 1 : 1;
                Assert.True(new Vector2(p.x, p.z).magnitude < 0.9f);
                if (b.state == S.Move && was[i] == S.Broken)
                {
                    int q = b.quarant;
                    Assert.True(p.y <= 0.011f && b.transform.localScale.x <= 0.03f && new Vector2(p.x, p.z).magnitude < 0.72f);
                    // Quadrant 1 needs positive x and z, 2 negative x, 3 both negative and 4
                    // negative z, each with 0.02 of slack.
                    Assert.True((q == 1 || q == 4 ? p.x : -p.x) > -0.02f && (q < 3 ? p.z : -p.z) > -0.02f);
                    restarts += y[i] > 0 ? 1 : 0;
                }
                if (b.state == S.Brokening && was[i] == S.Move)
                {
                    // Breaking starts only at a height between 4 and 4.011.
                    Assert.InRange(y[i], 4, 4.011f);
                }
                if (was[i] == S.Brokening && b.state != was[i])
                {
                    Assert.Equal(30, n);
                }
                // A bubble that has moved for 105 frames or more must have a scale of exactly 1.
                Assert.True(b.state != S.Move || frames[i] < 105 || b.transform.localScale.x == 1);
                if (b.gameObject.activeSelf)
                {
                    Assert.Equal(b.state != S.Move, b.transform.Find("Effect_QiPao_posui").gameObject.activeSelf);
                    Assert.Equal(b.state == S.Move, b.transform.Find("Ball").gameObject.activeSelf);
                }
            }
        }
        Assert.True(restarts > 0);
        Assert.All(new[] { 1, 2, 3, 4 }, q => Assert.Equal(3, all.Count(b => b.quarant == q)));
    }

    [Fact]
    public void TapBreaksABubbleAndOnlyAColouredOneCallsTheHandlersWithTheSound()
    {
        Bubble[] all;
        BubbleEmitter e = Emitter(out all);
        List<int> got = new List<int>();
        Action<int> h = got.Add;
        e.AddClickEvent(h);
        e.StartEmit();
        // The twelfth bubble breaks without calling a handler or making a pop; the third reports 3
        // and pops.
        Tap(all[11]);
        Assert.Empty(got);
        Assert.False(Popped());
        Tap(all[2]);
        Assert.Equal(new[] { 3 }, got);
        Assert.True(Popped());
        e.RemoveClickEvnt(h);
        Tap(all[0]);
        Assert.Equal(new[] { 3 }, got);
    }

    [Fact]
    public void ExcludedTypeStaysOutUntilClearedAndStartedAgainAndStopHidesAllForGood()
    {
        Bubble[] all;
        BubbleEmitter e = Emitter(out all);
        // Type 2 is excluded for the first start, and index 1 stays out after the clear until a
        // stop and a new start.
        e.AddExcludeType(2);
        e.StartEmit();
        e.ClearExculdeType();
        e.StartEmit();
        Host.Frames(400);
        Assert.Equal(11, Active(all));
        Assert.False(all[1].gameObject.activeSelf);
        e.StopEmit();
        e.StartEmit();
        Host.Frames(400);
        Assert.Equal(12, Active(all));
        e.StopEmit();
        e.StartEmit();
        Host.Frames(60);
        e.StopEmit();
        Host.Frames(400);
        Assert.All(all, b => Assert.True(!b.gameObject.activeSelf && b.state == S.Broken));
    }
}
