// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, behaviours, coroutines and the frame
// loop. Written from the project's callers; only the members that they call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null and is false.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? b && ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o)
        {
            if (o) Loop.destroyQueue.Add(o);
        }

        // Scenes load nothing here, so nothing is ever unloaded with them.
        public static void DontDestroyOnLoad(Object o) { }

        /// <summary>
        /// A GameObject copy gets only the name with "(Clone)" and a fresh transform: no components
        /// and no children. Unity copies the whole hierarchy with its components.
        /// </summary>
        public static Object Instantiate(Object original) =>
            original is GameObject go ? new GameObject(go.name + "(Clone)") : (Object)original.MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        // A template (a loaded prefab) is not in the scene.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new RectTransform();
            Attach(transform);
            if (inScene) Loop.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Unlike Unity, neither this nor AddComponent below calls OnEnable or OnDisable;
        /// AddComponent calls only Awake.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            Loop.Call(component, "Awake");
            return component;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);
        public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => Loop.objects.FirstOrDefault(o => o && o.name == name && o.activeInHierarchy);

        // The host's messages arrive this way: the named method of every component, found by reflection.
        public void SendMessage(string method, object value)
        {
            // A method that no component has is skipped silently, while Unity's SendMessage by
            // default logs an error when there is no receiver.
            foreach (Component c in components.ToArray()) Loop.Call(c, method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = Vector3.one;
        public int childCount => children.Count;
        /// <summary>
        /// Only direct children match the exact name; Unity's Transform.Find also takes a path such
        /// as "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c && c.name == n);

        public void SetParent(Transform p)
        {
            if (parent != null) parent.children.Remove(this);
            parent = p;
            if (p != null) p.children.Add(this);
        }

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(Math.Clamp(index, 0, parent.children.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta, anchorMin, anchorMax, anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Loop.routines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string method, object value) => StartCoroutine((IEnumerator)Loop.Call(this, method, value));

        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object wait;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // null or a number waits one frame; a download or an async operation waits until it is done.
        internal bool Ready() => wait switch { WWW w => w.isDone, AsyncOperation op => op.isDone, _ => true };

        internal void Step()
        {
            try
            {
                done = !routine.MoveNext();
                wait = done ? null : routine.Current;
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogError(e);
            }
        }
    }

    /// <summary>The engine's frame loop: one Frame call runs one frame.</summary>
    public static class Loop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Frame(float delta = 1f / 60f)
        {
            // deltaTime is the value passed in (one sixtieth of a second by default), not the real
            // time between frames as in Unity.
            Time.deltaTime = delta;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                if (b) Call(b, "Update");
            }
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.done && c.owner && c.Ready()) c.Step();
            }
            routines.RemoveAll(c => c.done || !c.owner);
            // OnGUI runs once a frame, while Unity calls it several times a frame, once for each
            // GUI event.
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnGUI");
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
        }

        /// <summary>Destroys every object at once and forgets the coroutines: a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            routines.Clear();
            Application.isQuit = false;
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b && b.enabled).ToList();

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                Call(c, "OnDestroy");
                c.destroyed = true;
                return;
            }
            GameObject go = (GameObject)o;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component component in go.components.ToArray()) Call(component, "OnDestroy");
            foreach (Component component in go.components) component.destroyed = true;
            go.transform.SetParent(null);
            go.destroyed = true;
            objects.Remove(go);
        }

        // Finds the method as Unity does, private ones of the class or its bases included.
        internal static object Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                }
                methods[key] = method;
            }
            try
            {
                return method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }
}
