/*
 * After Scene.Start the logo is still up at 100 frames with Lua not running; by 160 frames the
 * main scene has replaced it and Lua has started.
 */
using LuaInterface;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LogoGivesWayToMainSceneThenLua()
    {
        Scene.Start();
        Host.Frames(100);
        Assert.NotNull(GameObject.Find("Logo"));
        Assert.Null(LuaClient.Instance);
        Assert.DoesNotContain("Lua: Main started", Scene.Log);

        Host.Frames(60);
        Assert.Null(GameObject.Find("Logo"));
        Assert.True(GameObject.Find("Launcher").GetComponent<Launcher>().enabled);
        Assert.NotNull(LuaClient.Instance);
        Assert.Contains("Lua: Main started", Scene.Log);
    }
}
