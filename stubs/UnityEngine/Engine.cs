// Stand-in for the Unity player loop, with Time, Debug and Application. Engine is the part the host
// program (example/) drives: scenes to register, frames to run, closing the window.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Host side of the engine: not Unity API. Messages are found by name, private included, on the
    /// most derived type that declares them.
    /// </summary>
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Scene activeScene;
        internal static int pendingScene = -1;
        internal static AsyncOperation pendingOperation;
        static readonly Stack<List<Component>> loading = new Stack<List<Component>>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool quitRequested;

        /// <summary>
        /// Raised by Reset so that each stand-in clears its static state.
        /// </summary>
        internal static event Action Resetting;

        public static bool HasQuit { get; private set; }

        public static void RegisterScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        /// <summary>
        /// Runs one frame of 1/60 s.
        /// </summary>
        public static void Frame()
        {
            // Every frame advances the clocks by the same fixed step through Time.Advance, whereas
            // Unity measures the real time that passed between frames.
            Time.Advance();
            foreach (Component c in AllComponents())
            {
                if (!c.started && c.awoken && IsLive(c))
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            // Physics runs once per frame here, and no FixedUpdate message is ever broadcast,
            // whereas Unity steps physics and sends FixedUpdate at a fixed rate that can run zero
            // or several times in one frame.
            Physics.Step();
            InputSystem.InputSystem.Step();
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.Ready) co.Step();
            }
            coroutines.RemoveAll(co => co.done);
            foreach (Invocation inv in invokes.Where(i => i.due <= Time.timeAsDouble).ToArray())
            {
                invokes.Remove(inv);
                if (!Object.IsNull(inv.owner)) Call(inv.owner, inv.method);
            }
            Broadcast("LateUpdate");
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds * 60);
            for (int i = 0; i < frames && !HasQuit; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Closing the window: OnApplicationQuit to every awake object, then every object is destroyed.
        /// </summary>
        public static void Quit()
        {
            if (HasQuit) return;
            foreach (Component c in AllComponents())
            {
                if (c.awoken && c.gameObject.activeInHierarchy) Call(c, "OnApplicationQuit");
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null) DestroyNow(go);
            }
            HasQuit = true;
        }

        /// <summary>
        /// Forgets every object, scene and timer, for a test that starts afresh.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            scenes.Clear();
            loading.Clear();
            activeScene = default;
            pendingScene = -1;
            quitRequested = HasQuit = false;
            Time.ResetClock();
            Resetting?.Invoke();
        }

        internal static void RequestQuit()
        {
            quitRequested = true;
        }

        internal static void RequestLoad(int index, AsyncOperation op)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded");
                op.isDone = true;
                return;
            }
            pendingScene = index;
            pendingOperation = op;
        }

        static void EndOfFrame()
        {
            DestroyPending();
            if (pendingScene >= 0)
            {
                LoadScene(pendingScene);
                DestroyPending();
            }
            if (quitRequested) Quit();
        }

        static void LoadScene(int index)
        {
            AsyncOperation op = pendingOperation;
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            }
            activeScene = new Scene(scenes[index].name, index);
            BeginLoad();
            scenes[index].build();
            EndLoad();
            op.isDone = true;
            SceneManager.RaiseLoaded(activeScene);
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        /// <summary>
        /// Awake waits while a scene is built or an object instantiated, until the scope ends.
        /// </summary>
        internal static void BeginLoad()
        {
            loading.Push(new List<Component>());
        }

        internal static void EndLoad()
        {
            foreach (Component c in loading.Pop())
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        internal static void Added(Component c)
        {
            if (loading.Count > 0) loading.Peek().Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy && !c.enableCalled)
            {
                c.enableCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (loading.Count > 0) return;
            foreach (Component c in go.GetComponentsInChildren<Component>())
            {
                if (!c.awoken) Wake(c);
                else if (c is Behaviour b && b.enabled && !c.enableCalled) SetEnabled(b, true);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.GetComponentsInChildren<Component>())
            {
                if (c.enableCalled) SetEnabled((Behaviour)c, false);
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            b.enableCalled = value;
            Call(b, value ? "OnEnable" : "OnDisable");
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines.Where(co => co.owner == mb))
            {
                co.done = true;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray().Reverse())
                {
                    DestroyComponent(c);
                }
                go.transform.SetParent(null, false);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.enableCalled) SetEnabled((Behaviour)c, false);
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        static bool IsLive(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        static Component[] AllComponents()
        {
            return objects.SelectMany(go => go.components).ToArray();
        }

        static void Broadcast(string message)
        {
            foreach (Component c in AllComponents())
            {
                if (c.started && IsLive(c)) Call(c, message);
            }
        }

        /// <summary>
        /// Calls a message by name; an exception is printed and the caller goes on.
        /// </summary>
        internal static void Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMessage(c.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is System.Collections.IEnumerator routine && c is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            messages[(type, name)] = found;
            return found;
        }
    }

    public static class Time
    {
        static double clock, realtime;
        static float scale = 1;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public static float deltaTime { get; private set; }
        public static float time => (float)clock;
        public static double timeAsDouble => clock;
        public static double realtimeSinceStartupAsDouble => realtime;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = scale / 60;
            clock += deltaTime;
            // realtimeSinceStartup counts frames at 1/60 s each, not wall-clock time as in Unity;
            // after 120 frames it reads 2.0 whatever timeScale is.
            realtime += 1.0 / 60;
        }

        internal static void ResetClock()
        {
            clock = realtime = 0;
            scale = 1;
            deltaTime = 0;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            // Errors go to standard output exactly like Log, with nothing to mark them as errors,
            // unlike Unity, whose console flags them as errors.
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }

        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0)
        {
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at false here, as in a built player; Unity gives true when the code runs inside
        /// the editor.
        /// </summary>
        public static bool isEditor => false;

        /// <summary>
        /// Takes effect at the end of the frame, after OnApplicationQuit.
        /// </summary>
        public static void Quit()
        {
            Engine.RequestQuit();
        }
    }
}
