// Stand-in for Vuforia: the AR camera's VuforiaBehaviour, picture-card targets (TrackableBehaviour) whose status
// the host reports, their event handlers, the camera device's focus mode, and the object tracker that can be
// stopped (once stopped, no target is reported found). No camera and no recognition.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public class VuforiaBehaviour : MonoBehaviour
    {
        /// <summary>The AR camera's behaviour, null without one.</summary>
        public static VuforiaBehaviour Instance { get { return FindObjectOfType<VuforiaBehaviour>(); } }

        /// <summary>The camera feed (the screen picture) is drawn on the AR camera's background plane.</summary>
        void Awake()
        {
            Transform plane = transform.Find("Camera/BackgroundPlane");
            if (plane != null && plane.GetComponent<Renderer>() != null)
            {
                plane.GetComponent<Renderer>().material.mainTexture = Screen.Picture;
            }
        }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NO_POSE,
            LIMITED,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        private List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        /// <summary>The target's name in the database: the object's name here.</summary>
        public string TrackableName { get { return name; } }

        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
            handler.OnTrackableStateChanged(CurrentStatus, CurrentStatus);
        }

        internal static void Report(string targetName, Status status)
        {
            bool found = status == Status.DETECTED || status == Status.TRACKED || status == Status.EXTENDED_TRACKED;
            if (found && !TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive)
            {
                return;
            }
            foreach (TrackableBehaviour t in Object.FindObjectsOfType<TrackableBehaviour>())
            {
                if (t.TrackableName == targetName && t.CurrentStatus != status)
                {
                    Status previous = t.CurrentStatus;
                    t.CurrentStatus = status;
                    foreach (ITrackableEventHandler h in t.handlers.ToArray())
                    {
                        h.OnTrackableStateChanged(previous, status);
                    }
                }
            }
        }
    }

    public class CameraDevice
    {
        public enum FocusMode
        {
            FOCUS_MODE_NORMAL,
            FOCUS_MODE_TRIGGERAUTO,
            FOCUS_MODE_CONTINUOUSAUTO,
            FOCUS_MODE_INFINITY,
            FOCUS_MODE_MACRO
        }

        public static CameraDevice Instance { get; } = new CameraDevice();

        /// <summary>The mode last set (no device to ask).</summary>
        public FocusMode focusMode { get; private set; }

        public bool SetFocusMode(FocusMode mode)
        {
            focusMode = mode;
            return true;
        }
    }

    public abstract class Tracker
    {
        public bool IsActive { get; private set; } = true;
        public bool Start() { IsActive = true; return true; }
        public void Stop() { IsActive = false; }
    }

    public class ObjectTracker : Tracker
    {
    }

    public class TrackerManager
    {
        private ObjectTracker objectTracker = new ObjectTracker();

        public static TrackerManager Instance { get; } = new TrackerManager();

        public T GetTracker<T>() where T : Tracker
        {
            return objectTracker as T;
        }
    }
}
