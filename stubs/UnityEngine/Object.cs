// Stand-in for the Unity engine (not rebuilt): objects, components and their lifecycle as Unity
// runs them (Awake on first activation, OnEnable/OnDisable, Start before the first Update, Update
// each frame, Destroy at the end of the frame), and Instantiate as a deep copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string ownName;
        internal bool destroyed;

        public virtual string name { get => ownName; set => ownName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) { bool an = !a, bn = !b; return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T[] FindObjectsOfType<T>() where T : Object => Host.All<T>().ToArray();

        public static void Destroy(Object o) { if (o) Host.destroyQueue.Add(o); }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone(original, go => { go.transform.position = position; go.transform.rotation = rotation; });

        static Object Clone(Object original, Action<GameObject> place)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject g in src.Tree())
            {
                // Each copy keeps the source's exact name and every field, private or not, unlike
                // Unity, which adds "(Clone)" to the name and copies only serialized fields.
                var copy = (GameObject)g.MemberwiseClone();
                map[g] = copy;
                foreach (Component c in g.components)
                {
                    var cc = (Component)c.MemberwiseClone();
                    if (cc is Behaviour b) { b.awoken = false; b.started = false; }
                    map[c] = cc;
                }
            }
            foreach (object copy in map.Values.ToList())
                for (Type t = copy.GetType(); t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, Remap(f.GetValue(copy), map));
            GameObject root = (GameObject)map[src];
            root.transform.parentTransform = null;
            foreach (GameObject g in root.Tree()) Host.objects.Add(g);
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            place?.Invoke(root);
            if (root.activeSelf) root.Activate(true);
            return (Object)map[original];
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object m)) return m;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(e is Object ? Remap(e, map) : e);
                return copy;
            }
            return v;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The asset is named after its type here, unlike Unity, where a new ScriptableObject has
        /// an empty name.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform c in transform.children.ToList())
                foreach (GameObject g in c.gameObject.Tree()) yield return g;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Activate(value);
        }

        // Runs Awake/OnEnable (or OnDisable) on the part of the tree whose activeInHierarchy flipped.
        internal void Activate(bool on)
        {
            if (!active) return;
            foreach (Component c in components.ToList())
                if (c is Behaviour b)
                {
                    if (on && !b.awoken) { b.awoken = true; Host.Send(b, "Awake"); }
                    if (b.enabled && activeInHierarchy == on) Host.Send(b, on ? "OnEnable" : "OnDisable");
                    if (!on) Host.coroutines.RemoveAll(r => r.owner == b);
                }
            foreach (Transform t in transform.children.ToList()) t.gameObject.Activate(on);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) { b.awoken = true; Host.Send(b, "Awake"); if (b.enabled) Host.Send(b, "OnEnable"); }
            return c;
        }

        /// <summary>An active object by name.</summary>
        public static GameObject Find(string n) => Host.objects.FirstOrDefault(g => g.name == n && g.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>Calls the named method on every script of this object, as Unity's message does.</summary>
        public void SendMessage(string method, object value = null)
        {
            // A message that no script handles passes silently, unlike Unity, whose default
            // SendMessage logs an error when there is no receiver.
            foreach (Component c in components.ToList()) Host.Send(c, method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (awoken && gameObject.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string method, float delay) => Host.timers.Add((this, method, Time.time + delay));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Host.Routine { owner = this };
            r.stack.Push(routine);
            Host.Resume(r);
            return new Coroutine();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    /// <summary>The host's side of the engine: it runs one frame at a time.</summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<(MonoBehaviour target, string method, float due)> timers = new List<(MonoBehaviour, string, float)>();
        internal static List<Routine> coroutines = new List<Routine>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        internal class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public float due; }

        /// <summary>
        /// Runs one frame of <paramref name="seconds"/> real time with the given keys held down for it:
        /// Start, Update, then due Invokes and coroutines, then the frame's Destroy calls.
        /// </summary>
        public static void Frame(float seconds, params KeyCode[] pressed)
        {
            keys = new HashSet<KeyCode>(pressed);
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = Behaviours().ToList();
            foreach (Behaviour b in live)
                if (!b.started && Running(b)) { b.started = true; Send(b, "Start"); }
            foreach (Behaviour b in live)
                if (b.started && Running(b)) Send(b, "Update");
            foreach (var t in timers.Where(t => t.due <= Time.time).ToList())
            {
                timers.Remove(t);
                if (t.target) Send(t.target, t.method);
            }
            foreach (Routine r in coroutines.Where(r => r.due <= Time.time).ToList())
                if (coroutines.Remove(r) && r.owner) Resume(r);
            foreach (Object o in destroyQueue.ToList()) Remove(o);
            destroyQueue.Clear();
            keys.Clear();
        }

        /// <summary>Destroys every object, as a scene unload does.</summary>
        public static void Unload()
        {
            foreach (GameObject g in objects.ToList()) Remove(g);
            timers.Clear(); coroutines.Clear(); destroyQueue.Clear();
            Time.timeScale = 1;
        }

        static bool Running(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;
        static IEnumerable<Behaviour> Behaviours() => objects.ToList().SelectMany(g => g.components.OfType<Behaviour>());

        internal static IEnumerable<T> All<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        /// <summary>
        /// No OnDestroy is sent to any behaviour removed here, unlike Unity, which calls OnDestroy
        /// on destroyed scripts that have woken.
        /// </summary>
        static void Remove(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = (GameObject)o;
            if (go.activeInHierarchy) go.Activate(false);
            foreach (GameObject g in go.Tree().ToList())
            {
                foreach (Component comp in g.components) comp.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        internal static void Resume(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator e = r.stack.Peek();
                if (!e.MoveNext()) { r.stack.Pop(); continue; }
                if (e.Current is IEnumerator inner) { r.stack.Push(inner); continue; }
                // A plain yield resumes only once Time.time has moved past the due time, so with
                // timeScale 0 it waits, unlike Unity, where yielding null resumes on the next
                // frame whatever the time scale.
                r.due = e.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + 1e-6f;
                coroutines.Add(r);
                return;
            }
        }

        /// <summary>Calls the most derived method of that name, private or public, as Unity's messages do.</summary>
        internal static void Send(Component target, string method, object value = null)
        {
            for (Type t = target.GetType(); t != typeof(Component); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                if (m == null) continue;
                try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
        }
    }
}
