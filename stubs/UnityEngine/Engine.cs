// Stand-in for Unity's player loop: frames, Start/Update, coroutines and their yield instructions,
// Invoke timers, the end of the frame and delayed Destroy; also Time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Engine.Frame runs one frame of the player loop. It steps Time and advances the touches. It
    /// sends Start once, then Update, to enabled, awoken behaviours on active objects. Then it runs
    /// frame callbacks, due Invoke timers, an ordinary coroutine pass and an end-of-frame pass, and
    /// last the due delayed destroys. A Coroutine keeps a stack of nested enumerators and resumes
    /// once its last yield is satisfied. After WaitForEndOfFrame it resumes in the same frame's end
    /// pass; after any other yield it never resumes in the frame it yielded. DestroyNow destroys
    /// children first, sends OnDisable and OnDestroy where due, and drops the behaviour's
    /// coroutines and invokes.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// Unity's deltaTime is the measured length of the previous frame, but this stub returns a
        /// fixed 1/30 s, so Time.time grows by exactly that step each frame.
        /// </summary>
        public static float deltaTime { get { return Engine.DeltaTime; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal bool done;
        private Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object wait;
        private float until;
        private int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done || owner.destroyed)
            {
                return false;
            }
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || frame == Time.frameCount)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= until - 1e-4f;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).done;
            }
            return true;
        }

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    Debug.LogException(e);
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    stack.Push((IEnumerator)top.Current);
                    continue;
                }
                wait = top.Current;
                frame = Time.frameCount;
                if (wait is WaitForSeconds)
                {
                    until = Time.time + ((WaitForSeconds)wait).seconds;
                }
                return;
            }
        }
    }

    internal static class Engine
    {
        internal const float DeltaTime = 1 / 30f;

        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time;
            internal float repeat;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        internal static List<Action> frameCallbacks = new List<Action>();

        internal static List<Component> ActiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    list.AddRange(go.components);
                }
            }
            return list;
        }

        private static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in ActiveComponents())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.enabled && mb.awoken)
                {
                    list.Add(mb);
                }
            }
            return list;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static void Frame()
        {
            Time.frameCount++;
            Time.time += DeltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour mb in Running())
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    mb.Send("Start");
                }
            }
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.started && Runs(mb))
                {
                    mb.Send("Update");
                }
            }
            foreach (Action a in frameCallbacks.ToArray())
            {
                a();
            }
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.time <= Time.time + 1e-4f && invokes.Contains(i))
                {
                    if (i.repeat > 0)
                    {
                        i.time += i.repeat;
                    }
                    else
                    {
                        invokes.Remove(i);
                    }
                    if (!i.owner.destroyed)
                    {
                        i.owner.Send(i.method);
                    }
                }
            }
            RunCoroutines(false);
            RunCoroutines(true);
            foreach (KeyValuePair<float, Object> d in destroyQueue.ToArray())
            {
                if (d.Key <= Time.time + 1e-4f)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.Value);
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                // A component, or an asset such as a texture.
                Component c = obj as Component;
                if (c != null)
                {
                    Retire(c);
                    c.gameObject.components.Remove(c);
                }
                obj.destroyed = true;
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Transform child in go.transform.Children())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!active && c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).StopAllCoroutines();
                }
                Retire(c);
            }
            go.transform.Detach();
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void Retire(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    mb.Send("OnDisable");
                }
                if (mb.awoken)
                {
                    mb.Send("OnDestroy");
                }
                mb.StopAllCoroutines();
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }
    }
}
