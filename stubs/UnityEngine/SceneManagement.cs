// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers; loading runs the
// builder (Awake/OnEnable once the whole scene stands), unloading destroys the scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static List<string> loaded = new List<string>();
        internal static string loading;

        internal static string ActiveScene
        {
            get { return loading ?? (loaded.Count > 0 ? loaded[0] : "Untitled"); }
        }

        /// <summary>
        /// Runs to completion before returning, unlike Unity, which finishes on a later frame; an
        /// unregistered name throws KeyNotFoundException here, where Unity logs an error and
        /// returns null.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (string scene in loaded.ToArray())
                {
                    Unload(scene, true);
                }
                Unload("Untitled", true);
            }
            loaded.Add(sceneName);
            loading = sceneName;
            try
            {
                builders[sceneName]();
            }
            finally
            {
                loading = null;
            }
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null && go.scene == sceneName && go.activeInHierarchy)
                {
                    go.Activate();
                }
            }
            return new AsyncOperation { isDone = true };
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Unload(sceneName, false);
            return new AsyncOperation { isDone = true };
        }

        private static void Unload(string sceneName, bool now)
        {
            loaded.Remove(sceneName);
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null && go.scene == sceneName && !go.isAsset)
                {
                    if (now)
                    {
                        Engine.DestroyNow(go);
                    }
                    else
                    {
                        Object.Destroy(go);
                    }
                }
            }
        }
    }
}
