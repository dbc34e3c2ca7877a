// The engine stand-in's scene: objects in creation order, messages by reflection, coroutines and end-of-frame destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>(), templates = new List<GameObject>();
        internal static List<Component> comps = new List<Component>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Object> doomed = new List<Object>();
        static int frameCount;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a script's message method of that name (no parameters, any visibility) if it has one.
        internal static object Send(Component c, string message)
        {
            if (!(c is MonoBehaviour)) return null;
            MethodInfo m;
            if (!methods.TryGetValue((c.GetType(), message), out m))
            {
                for (Type t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(c.GetType(), message)] = m;
            }
            // Exceptions thrown by a message method reach the caller here, because of
            // DoNotWrapExceptions, unlike Unity, which logs them and goes on with the other
            // scripts.
            return m == null ? null : m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b == null || !b.enabled || b.onEnabled || !c.go.activeInHierarchy) return;
            b.onEnabled = true;
            Send(c, "OnEnable");
            b.Enabled(true);
        }

        internal static void Sleep(Component c, bool stopRoutines)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.onEnabled)
            {
                b.onEnabled = false;
                Send(c, "OnDisable");
                b.Enabled(false);
            }
            if (stopRoutines)
                foreach (Coroutine r in routines) if (r.owner == c) r.stopped = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine r = new Coroutine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r;
        }

        static bool Ready(Coroutine r)
        {
            if (r.frame >= frameCount) return false;
            if (r.wait is WaitForSeconds) return Time.now >= r.until - 1e-5;
            if (r.wait is AsyncOperation) return ((AsyncOperation)r.wait).isDone;
            if (r.wait is Coroutine) return ((Coroutine)r.wait).done || ((Coroutine)r.wait).stopped;
            return true;
        }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested.
        static void Step(Coroutine r)
        {
            while (!r.stopped)
            {
                IEnumerator top = r.stack.Peek();
                bool more = top.MoveNext();
                if (r.stopped) return;
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count > 0) continue;
                    r.done = true;
                    return;
                }
                if (top.Current is IEnumerator)
                {
                    r.stack.Push((IEnumerator)top.Current);
                    continue;
                }
                r.wait = top.Current;
                r.frame = frameCount;
                if (r.wait is WaitForSeconds) r.until = Time.now + ((WaitForSeconds)r.wait).seconds;
                return;
            }
        }

        static void EndOfFrame()
        {
            Flush();
            if (nextLevel >= 0)
            {
                int index = nextLevel;
                nextLevel = -1;
                foreach (GameObject g in roots.ToArray()) if (!g.keep) DestroyNow(g);
                LoadLevel(index);
                levelLoad.isDone = true;
            }
            routines.RemoveAll(r => r.stopped || r.done);
        }

        // Destroys what was marked, so that copies a level's Awake throws away get no Start.
        static void Flush()
        {
            while (doomed.Count > 0)
            {
                Object[] list = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            comps.RemoveAll(c => c.destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            Component c = o as Component;
            if (c is Transform) g = c.go;
            if (g != null)
            {
                bool was = g.activeInHierarchy;
                g.dying = true;
                if (was) g.Propagate(false);
                Finish(g);
                Transform p = g.transform.parentT;
                if (!ReferenceEquals(p, null)) p.children.Remove(g.transform);
                roots.Remove(g);
                templates.Remove(g);
            }
            else if (c != null)
            {
                Sleep(c, true);
                if (c.awoken) Send(c, "OnDestroy");
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Finish(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            foreach (Transform t in g.transform.children.ToArray()) Finish(t.gameObject);
            g.destroyed = true;
        }
    }
}
