using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes into a fresh engine with its own data folder, and keeps the log.</summary>
public static class Scene
{
    public static readonly List<string> Log = new List<string>();

    static Scene()
    {
        Application.logMessageReceived += (text, stack, type) => Log.Add(text);
    }

    /// <summary>Starts the game as the player does (Startup scene first), in a new data folder unless one is given.</summary>
    public static string Start(string folder = null)
    {
        folder = folder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        // The game's static state as a new process starts with it.
        foreach (Type singleton in new[] { typeof(TSingleton<NetWorkMananger>), typeof(TSingleton<UnityWebClientSingleton>) })
        {
            singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        TouchAction.touchCondition = TouchCondition.DEFAULT;
        TouchAction.targetObj = null;
        TouchAction.tarVect = 1;
        Global.PackageType = "zhiwuwangguo";
        Program.Start(folder);
        Log.Clear();
        return folder;
    }

    /// <summary>The main scene alone, with the Lua layer started when lua is true.</summary>
    public static string LoadMain(bool lua = false)
    {
        string folder = Start();
        SceneManager.LoadSceneAsync("main", LoadSceneMode.Single);
        if (lua)
        {
            GameObject.Find("Launcher").GetComponent<Launcher>().enabled = true;
        }
        Host.Frame();
        return folder;
    }

    public static T Find<T>(string path)
    {
        return GameObject.Find(path).GetComponent<T>();
    }
}
