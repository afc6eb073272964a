// Stand-in for the engine (Unity): the scene list, the frame loop, coroutines and the messages
// (Awake, Start, FixedUpdate, Update, OnDestroy, ...) that the engine sends to scripts, private ones too. The
// host (player/ or a test) registers how each scene is built and runs the frames. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Fixed step: one FixedUpdate and one Update a frame.</summary>
        public const float Step = 0.02f;

        /// <summary>How each scene is built: objects, components, wiring. Set by the host.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> log = new List<string>();
        public static readonly List<Exception> errors = new List<Exception>();
        public static string loadedLevel = "";
        public static long frame;
        public static double time;
        /// <summary>Scene loads so far.</summary>
        public static long loads;
        /// <summary>Set by Application.Quit: the game has ended.</summary>
        public static bool quit;
        /// <summary>Engine-side work queued for the start of the next frame (network callbacks).</summary>
        public static readonly List<Action> nextFrame = new List<Action>();

        internal static string pendingLevel;
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;

        public static IEnumerable<GameObject> SceneObjects() => scene.Where(g => !g.destroyed).ToList();

        public static IEnumerable<T> Components<T>() where T : class =>
            SceneObjects().SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>A prefab: an object outside the scene, cloned by Instantiate.</summary>
        public static GameObject Prefab(string name, string tag) => new GameObject(name, false) { tag = tag };

        internal static void AddToScene(GameObject g)
        {
            scene.Add(g);
            Awaken(g);
        }

        internal static bool IsLive(GameObject g) => !g.destroyed && scene.Contains(g);

        internal static void Awaken(GameObject g)
        {
            if (building || !g.activeSelf || !IsLive(g)) return;
            foreach (MonoBehaviour b in g.behaviours.Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        /// <summary>Forgets every scene, object, routine, log line and pending load.</summary>
        public static void Reset()
        {
            scenes.Clear(); log.Clear(); errors.Clear(); nextFrame.Clear();
            scene.Clear(); routines.Clear(); pendingDestroy.Clear();
            pendingLevel = null; loadedLevel = ""; frame = 0; time = 0; quit = false;
            Input.EndFrame();
        }

        /// <summary>Replaces the scene now: scene objects get OnDestroy and go, the new ones are built and woken.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded");
                return;
            }
            foreach (MonoBehaviour b in scene.SelectMany(g => g.behaviours).Where(b => b.awoken).ToList()) Send(b, "OnDestroy");
            foreach (GameObject g in scene) g.destroyed = true;
            foreach (Coroutine c in routines) c.done = true;
            scene.Clear(); routines.Clear(); pendingDestroy.Clear();
            loadedLevel = name;
            loads++;
            building = true;
            try { build(); } finally { building = false; }
            foreach (GameObject g in scene.ToList()) Awaken(g);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            time = frame * (double)Step;
            List<Action> queued = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action a in queued) Guard(a);
            StartPending();
            Broadcast("FixedUpdate");
            Resume(c => c.waitingOn is WaitForFixedUpdate);
            StartPending();
            Broadcast("Update");
            Resume(c => c.yieldedFrame < frame && (c.waitingOn == null || c.waitingOn is WWW)
                || c.waitingOn is WaitForSeconds && time + 1e-4 >= c.resumeAt
                || c.waitingOn is Coroutine inner && inner.done);
            Resume(c => c.waitingOn is WaitForEndOfFrame);
            foreach (Object o in pendingDestroy.ToList())
            {
                if (o is GameObject g) { g.destroyed = true; scene.Remove(g); }
                else if (o is Component c) { c.removed = true; c.gameObject.components.Remove(c); }
            }
            pendingDestroy.Clear();
            Input.EndFrame();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        static void StartPending()
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.awoken && !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            scene.Where(g => g.activeSelf && !g.destroyed).SelectMany(g => g.behaviours).ToList();

        /// <summary>Sends a message to every behaviour of the active scene objects.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours()) Send(b, method, args);
        }

        /// <summary>Calls the named method if the behaviour has one.</summary>
        public static void Send(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), method, -1);
            if (m != null) Invoke(b, m, m.GetParameters().Length == 0 ? null : args);
        }

        public static void Invoke(MonoBehaviour b, MethodInfo m, object[] args) => Guard(() => m.Invoke(b, args));

        /// <summary>An instance method of the type or its bases, private ones too.</summary>
        public static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name + argc), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (argc < 0 || m.GetParameters().Length == argc));
            return methods[(type, name + argc)] = found;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
            owner.coroutines.Add(c);
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (c.done || c.owner.gameObject.destroyed) { c.done = true; continue; }
                if (ready(c)) Advance(c);
            }
            routines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more || c.done) { c.done = true; return; }
            c.waitingOn = c.routine.Current;
            c.yieldedFrame = frame;
            if (c.waitingOn is WaitForSeconds w) c.resumeAt = time + w.seconds;
        }

        /// <summary>As the engine does, an exception in a script is logged and the frame goes on.</summary>
        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                errors.Add(inner);
                Debug.Log("Exception: " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }
    }
}
