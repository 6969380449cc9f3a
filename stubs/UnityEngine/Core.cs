// Stand-in for the Unity engine: objects, components, the hierarchy, the life cycle and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Base of every engine object: once destroyed it compares equal to null.</summary>
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        /// <summary>
        /// The object is only queued here and removed at the end of the current frame. No OnDestroy
        /// message is sent to the scripts taken away, unlike Unity.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        /// <summary>
        /// Equals here is plain reference identity, so a destroyed object is not Equal to null. In
        /// Unity, Equals follows == and a destroyed object does equal null.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// This gives the bare name, while Unity's Object.ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        string _name;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            _name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Index(this, true);
            Engine.roots.Add(transform);
        }

        public override string name
        {
            get => _name;
            set { Engine.Index(this, false); _name = value; Engine.Index(this, true); }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        /// <summary>Calls the parameterless method of that name, whatever its access, on each component that has one.</summary>
        public void SendMessage(string methodName) => Engine.Send(this, methodName);

        /// <summary>The object whose full path ends with <paramref name="name"/> (nearest the root), or null.</summary>
        public static GameObject Find(string name) => Engine.Find(name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
    }

    /// <summary>
    /// Behaviour has no enabled flag here, and GameObject has no active state, so a script cannot
    /// be switched off. Unity skips Start and Update for a disabled or inactive one.
    /// </summary>
    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    /// <summary>Position is the parent's position plus localPosition (no scale, no rotation).</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent is null ? value : value - _parent.position;
        }

        public Transform parent { get => _parent; set => SetParent(value, true); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            (_parent is null ? Engine.roots : _parent.children).Remove(this);
            _parent = p == null ? null : p;
            (_parent is null ? Engine.roots : _parent.children).Add(this);
            if (worldPositionStays) position = world;
        }

        /// <summary>A child by name, or a descendant by relative path.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string n in path.Split('/'))
                if ((t = t.children.Find(c => c.name == n)) == null) return null;
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// <summary>Stand-in only: the host's side of the engine, driven by the Player and the tests.</summary>
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly Dictionary<string, List<GameObject>> byName = new Dictionary<string, List<GameObject>>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<MonoBehaviour> awaiting;

        /// <summary>Where an exception thrown by a game script is reported, one line each.</summary>
        public static Action<string> error = Console.Error.WriteLine;
        /// <summary>The root objects, in hierarchy order.</summary>
        public static IReadOnlyList<Transform> Roots => roots;

        internal static void Index(GameObject go, bool add)
        {
            if (!byName.TryGetValue(go.name, out List<GameObject> list)) byName[go.name] = list = new List<GameObject>();
            if (add) list.Add(go); else list.Remove(go);
        }

        internal static GameObject Find(string path)
        {
            string[] seg = path.Split('/');
            if (!byName.TryGetValue(seg[seg.Length - 1], out List<GameObject> list)) return null;
            GameObject best = null;
            int bestDepth = int.MaxValue;
            foreach (GameObject go in list)
            {
                Transform t = go.transform._parent;
                int i = seg.Length - 2;
                for (; i >= 0 && !(t is null) && t.name == seg[i]; i--) t = t._parent;
                if (i >= 0) continue;
                int depth = 0;
                for (; !(t is null); t = t._parent) depth++;
                if (depth < bestDepth) { best = go; bestDepth = depth; }
            }
            return best;
        }

        internal static void Added(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour mb)
                if (awaiting != null) awaiting.Add(mb); else Call(mb, "Awake");
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is null)) doomed.Add(obj);
        }

        static void Remove(Transform t)
        {
            GameObject go = t.gameObject;
            if (go.destroyed) return;
            go.destroyed = true;
            Index(go, false);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in t.children) Remove(child);
        }

        static void Flush()
        {
            foreach (Object o in doomed)
                if (o is GameObject go && !go.destroyed)
                {
                    Transform t = go.transform;
                    (t._parent is null ? roots : t._parent.children).Remove(t);
                    Remove(t);
                }
                else if (o is Component c && !(c is Transform) && !c.destroyed)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            doomed.Clear();
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>Removes every object and clears input, a requested scene load and the quit flag.</summary>
        public static void Reset()
        {
            Clear();
            Input.EndFrame();
            Input.held.Clear();
            SceneManager.next = null;
            Application.quitRequested = false;
        }

        static void Clear()
        {
            foreach (Transform r in roots) Remove(r);
            roots.Clear();
            byName.Clear();
            components.Clear();
            doomed.Clear();
        }

        /// <summary>Removes every object and builds the named scene with the builder registered for it; Awake runs once it is all built.</summary>
        public static void Load(string scene)
        {
            Clear();
            SceneManager.next = null;
            SceneManager.active = scene;
            awaiting = new List<MonoBehaviour>();
            try { SceneManager.builders[scene](); }
            finally
            {
                List<MonoBehaviour> list = awaiting;
                awaiting = null;
                foreach (MonoBehaviour mb in list) if (!mb.destroyed) Call(mb, "Awake");
            }
        }

        /// <summary>One frame: Start, the mouse events (<paramref name="input"/>), Update, OnGUI, animation events, destroys, then a requested scene load.</summary>
        public static void Frame(Action input = null)
        {
            // Each frame calls only Start, Update and OnGUI, each at most once. There is no
            // FixedUpdate, LateUpdate or OnEnable, whereas Unity may call OnGUI several times a
            // frame for its layout and repaint events.
            Component[] list = components.ToArray();
            foreach (Component c in list)
                if (c is MonoBehaviour mb && !mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
            input?.Invoke();
            foreach (Component c in list)
                if (c is MonoBehaviour mb && mb.started && !mb.destroyed) Call(mb, "Update");
            foreach (Component c in list)
                if (c is MonoBehaviour mb && mb.started && !mb.destroyed) Call(mb, "OnGUI");
            foreach (Component c in list)
                if (c is Animation a && !a.destroyed) a.Tick();
            Flush();
            Input.EndFrame();
            if (SceneManager.next != null) Load(SceneManager.next);
        }

        internal static void Send(GameObject go, string name)
        {
            foreach (Component c in go.components.ToArray()) Call(c, name);
        }

        static void Call(Component c, string name)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type b = type; m == null && b.Assembly != typeof(Engine).Assembly; b = b.BaseType)
                    m = b.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                methods[(type, name)] = m;
            }
            // A name that no component defines is ignored silently. Unity's SendMessage, with its
            // default options, logs an error when a message has no receiver.
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Report(type.Name + "." + name, e.InnerException); }
        }

        /// <summary>Reports a script's exception as one line: "error: Script.Method: Type: message (at where it was thrown)".</summary>
        public static void Report(string where, Exception e)
        {
            System.Diagnostics.StackFrame[] frames = new System.Diagnostics.StackTrace(e, true).GetFrames();
            System.Diagnostics.StackFrame f = Array.Find(frames, x => x.GetFileLineNumber() > 0) ?? (frames.Length > 0 ? frames[0] : null);
            MethodBase m = f?.GetMethod();
            string at = m == null ? "" : $" (at {m.DeclaringType?.Name}.{m.Name}{(f.GetFileLineNumber() > 0 ? ":" + f.GetFileLineNumber() : "")})";
            error($"error: {where}: {e.GetType().Name}: {e.Message.Replace('\n', ' ')}{at}");
        }
    }
}
