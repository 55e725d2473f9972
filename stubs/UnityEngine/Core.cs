// Stand-in for UnityEngine's object model: Object with Unity's null, GameObject, Component,
// Behaviour, MonoBehaviour and ScriptableObject, driven by the Engine loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object compares equal to null and converts to false, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        [SerializeField] private string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Serializer.Instantiate(original, null, false, default, default);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Serializer.Instantiate(original, parent, false, default, default);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Serializer.Instantiate(original, parent, true, position, rotation);
        }

        /// <summary>
        /// Takes effect at the end of the frame; until then the object still compares non-null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // The root of the hierarchy is marked even when a child is passed. Unity applies
                // this only to root objects and logs a warning for a child.
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components)
                {
                    if (c is T t && !c.destroyed) found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    /// <summary>
    /// Assets: created with CreateInstance, never part of a scene.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.FillDefaults(so, 0);
            // Unity leaves a new instance's name empty; this stub names it after its type.
            so.name = typeof(T).Name;
            return so;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        [SerializeField] private bool m_IsActive = true;

        /// <summary>
        /// Any string is accepted as a tag. Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            Engine.objects.Add(this);
            AddComponent(transformType);
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(t);
            }
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => m_IsActive;
        public bool activeInHierarchy => !destroyed && m_IsActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == m_IsActive || destroyed) return;
            bool wasActive = activeInHierarchy;
            if (!value && wasActive) Engine.Deactivate(this);
            m_IsActive = value;
            if (value && activeInHierarchy) Engine.Activate(this);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            Serializer.FillDefaults(c, 0);
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too. Unity's GetComponentInParent skips inactive
            // objects unless includeInactive is given.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        /// <summary>
        /// Calls the named method on every MonoBehaviour of this object; no receiver is required.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // Unity by default logs an error when no component has the method; this stub stays
            // silent.
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour && !c.destroyed)
                {
                    Engine.Call(c, methodName, value);
                }
            }
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string type) : base("The object of type '" + type + "' has been destroyed but you are still trying to access it.") { }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool awoken, started, enableCalled;

        public GameObject gameObject => m_GameObject;

        /// <summary>
        /// Throws once the component is destroyed, as in Unity.
        /// </summary>
        public Transform transform => destroyed ? throw new MissingReferenceException(GetType().Name) : m_GameObject.transform;

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public string tag => m_GameObject.tag;

        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled) return;
                m_Enabled = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    Engine.SetEnabled(this, value);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // No check is made that the object is active. Unity refuses to start a coroutine on an
            // inactive GameObject and logs an error.
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.timeAsDouble + time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    /// <summary>
    /// A running routine: a stack of enumerators, so a yielded IEnumerator runs nested.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        double resumeTime = -1, resumeRealtime = -1;
        AsyncOperation waitingOp;
        int steppedFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready => steppedFrame < Time.frameCount && Time.timeAsDouble >= resumeTime && Time.realtimeSinceStartupAsDouble >= resumeRealtime
            && (waitingOp == null || waitingOp.isDone);

        /// <summary>
        /// Runs the routine up to its next yield; exceptions end it and are printed.
        /// </summary>
        internal void Step()
        {
            steppedFrame = Time.frameCount;
            resumeTime = resumeRealtime = -1;
            waitingOp = null;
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
                    if (stack.Count == 0) done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        resumeTime = Time.timeAsDouble + w.seconds;
                        return;
                    case WaitForSecondsRealtime r:
                        resumeRealtime = Time.realtimeSinceStartupAsDouble + r.seconds;
                        return;
                    case AsyncOperation op:
                        waitingOp = op;
                        return;
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    // Anything else, including null and a yielded Coroutine, resumes on the next
                    // frame. Unity instead waits for a yielded Coroutine to finish.
                    default:
                        return;
                }
            }
        }
    }
}
