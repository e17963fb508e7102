// Host-only members: the part of the Unity player that the host (example/ and tests/ alone) drives:
// frames, touches, the screen picture, scenes, resources, Vuforia targets, the data folder and quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Host-only: destroys every object and scene and clears the engine's state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Engine.DestroyNow(go);
                }
            }
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.destroyQueue.Clear();
            Engine.frameCallbacks.Clear();
            SceneManagement.SceneManager.loaded.Clear();
            Resources.assets.Clear();
            Input.Reset();
            Screen.picture = null;
            RenderTexture.active = null;
            PlayerPrefs.Reload();
            Vuforia.TrackerManager.Instance.GetTracker<Vuforia.ObjectTracker>().Start();
        }

        /// <summary>Host-only: what the player does when the application quits: saves PlayerPrefs.</summary>
        public static void Quit() { PlayerPrefs.Save(); }

        /// <summary>Host-only: runs one frame.</summary>
        public static void Frame() { Engine.Frame(); }

        /// <summary>Host-only: runs n frames.</summary>
        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>Host-only: the fingers down from the next frame on (none: all released).</summary>
        public static void SetTouches(params Vector2[] fingers) { Input.fingers = fingers; }

        /// <summary>Host-only: the screen picture (the camera feed); Screen's size follows it.</summary>
        public static void SetScreen(Texture2D picture)
        {
            Screen.Picture.Resize(picture.width, picture.height);
            picture.pixels.CopyTo(Screen.Picture.pixels, 0);
        }

        /// <summary>Host-only: the builder that SceneManager runs to load the named scene.</summary>
        public static void RegisterScene(string name, Action build) { SceneManagement.SceneManager.builders[name] = build; }

        /// <summary>Host-only: what Resources.Load returns for the name; a GameObject becomes a prefab outside any scene.</summary>
        public static void RegisterResource(string name, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null)
            {
                go.isAsset = true;
            }
            Resources.assets[name] = asset;
        }

        /// <summary>Host-only: Vuforia reports the named target with this status.</summary>
        public static void SetTargetStatus(string targetName, Vuforia.TrackableBehaviour.Status status)
        {
            Vuforia.TrackableBehaviour.Report(targetName, status);
        }

        /// <summary>Host-only: Application.persistentDataPath.</summary>
        public static void SetDataFolder(string path)
        {
            Application.dataFolder = Path.GetFullPath(path);
        }
    }
}
