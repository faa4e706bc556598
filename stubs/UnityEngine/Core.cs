// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and the frame loop that the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.cloneTree(map, null);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList()) pair.Value.remap(map);
            // Awake goes to every behaviour in the copy, inactive ones included; Unity sends it
            // only to behaviours whose object is active.
            foreach (var b in copy.GetComponentsInChildren<MonoBehaviour>(true)) EngineLoop.register(b);
            return (T)map[original];
        }
        public static Object Instantiate(Object original) { return Instantiate<Object>(original); }

        /// <summary>
        /// Destruction happens at once here, so the object reads as null straight away; Unity waits
        /// until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.destroy();
            else if (obj is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
        }
        /// <summary>
        /// Does nothing in this stub, which has no scenes to load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>After a copy, points references into the original tree at their copies, as Unity does.</summary>
        internal virtual void remap(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(this);
                    if (v is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(this, copy);
                    else if (v is Events.UnityEvent) f.SetValue(this, Activator.CreateInstance(f.FieldType));
                }
        }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool is_asset;
        bool active_self = true;

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool is_asset)
        {
            this.name = name;
            this.is_asset = is_asset;
            components.Add(new Transform { gameObject = this });
            if (!is_asset) EngineLoop.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active_self; } }
        public bool activeInHierarchy { get { return active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { active_self = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                var rect = new RectTransform();
                rect.copyFrom(transform);
                components[0] = rect;
                return rect;
            }
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour b && !is_asset) EngineLoop.register(b);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            collect(list, includeInactive);
            return list.ToArray();
        }
        void collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeSelf) return;
            list.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.collect(list, includeInactive);
        }

        internal GameObject cloneTree(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name, parent != null);
            copy.is_asset = false;
            copy.active_self = active_self;
            copy.components.Clear();
            map[this] = copy;
            foreach (Component c in components)
            {
                Component cc = c.clone();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            copy.transform.children = new List<Transform>();
            copy.transform.parent_ref = parent;
            if (parent != null) parent.children.Add(copy.transform);
            foreach (Transform child in transform.children) child.gameObject.cloneTree(map, copy.transform);
            return copy;
        }

        internal void destroy()
        {
            transform.SetParent(null);
            EngineLoop.roots.Remove(this);
            mark();
        }
        void mark()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.mark();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        /// <summary>
        /// Copies every field, private and unserialized ones too, and shares lists and other
        /// references with the original; Unity's Instantiate copies only serialized fields and
        /// gives the copy its own serialized lists.
        /// </summary>
        internal virtual Component clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This stub has no enabled flag, so only destruction and activity in the hierarchy count;
        /// Unity also requires the behaviour to be enabled.
        /// </summary>
        public bool isActiveAndEnabled { get { return !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        internal Transform parent_ref;
        internal List<Transform> children = new List<Transform>();
        Vector3 local_position, local_scale = Vector3.one, local_euler;

        internal void copyFrom(Transform other)
        {
            gameObject = other.gameObject; name = other.name;
            parent_ref = other.parent_ref; children = other.children;
            local_position = other.local_position; local_scale = other.local_scale; local_euler = other.local_euler;
            if (parent_ref != null) parent_ref.children[parent_ref.children.IndexOf(other)] = this;
            foreach (Transform child in children) child.parent_ref = this;
        }
        internal override Component clone()
        {
            var t = (Transform)MemberwiseClone();
            t.children = new List<Transform>();
            return t;
        }

        public Transform parent { get { return parent_ref; } set { SetParent(value); } }
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent_ref != null) parent_ref.children.Remove(this);
            else EngineLoop.roots.Remove(gameObject);
            parent_ref = parent;
            if (parent != null) parent.children.Add(this);
            else if (!gameObject.destroyed && !gameObject.is_asset) EngineLoop.roots.Add(gameObject);
            // Only world position is kept; Unity also keeps world rotation and scale.
            if (worldPositionStays) position = world;
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Matches direct children by name only; Unity's Find also follows paths such as a/b.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

        public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
        public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }
        public Vector3 lossyScale { get { return parent_ref == null ? local_scale : Vector3.Scale(parent_ref.lossyScale, local_scale); } }
        public Vector3 position
        {
            get { return parent_ref == null ? local_position : parent_ref.position + Vector3.Scale(parent_ref.lossyScale, local_position); }
            set
            {
                if (parent_ref == null) { local_position = value; return; }
                Vector3 s = parent_ref.lossyScale, d = value - parent_ref.position;
                local_position = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        public Vector3 eulerAngles
        {
            get { return parent_ref == null ? local_euler : parent_ref.eulerAngles + local_euler; }
            set { local_euler = parent_ref == null ? value : value - parent_ref.eulerAngles; }
        }
        public Quaternion localRotation { get { return Quaternion.Euler(local_euler); } set { local_euler = value.eulerAngles; } }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
        public void Rotate(float x, float y, float z) { local_euler += new Vector3(x, y, z); }

        List<Transform> siblings { get { return parent_ref != null ? parent_ref.children : null; } }
        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place; Unity would reorder it among the scene's roots.
            if (siblings == null) return;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }

    /// <summary>anchoredPosition is the local position's x and y: the stand-in does no layout from the anchors.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += new Vector2(d.x * (1 - pivot.x), d.y * (1 - pivot.y));
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += new Vector2(d.x * pivot.x, d.y * pivot.y);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
    }

    /// <summary>
    /// The stand-in's own entry for a host program: one Frame call is one engine frame (Start of new behaviours,
    /// FixedUpdate in 0.02 s steps, Update, LateUpdate, on active and enabled MonoBehaviours).
    /// </summary>
    public static class EngineLoop
    {
        internal static List<GameObject> roots = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static double fixed_time;

        public static IReadOnlyList<GameObject> Roots { get { return roots; } }

        internal static void register(MonoBehaviour b)
        {
            behaviours.Add(b);
            send(b, "Awake");
        }

        static void send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue(type, out var table)) messages[type] = table = new Dictionary<string, MethodInfo>();
            if (!table.TryGetValue(message, out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                table[message] = m;
            }
            // As in Unity, an exception in one behaviour's message is logged and the frame goes on.
            try { if (m != null) m.Invoke(b, null); }
            catch (TargetInvocationException e) { Console.WriteLine("[exception] " + e.InnerException); }
        }

        static void each(string message)
        {
            behaviours.RemoveAll(b => b.destroyed);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) send(b, message);
        }

        public static void Frame(float dt)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; send(b, "Start"); }
            Time.deltaTime = Time.fixedDeltaTime;
            for (fixed_time += dt; fixed_time >= Time.fixedDeltaTime - 1e-6; fixed_time -= Time.fixedDeltaTime) each("FixedUpdate");
            Time.deltaTime = dt;
            each("Update");
            each("LateUpdate");
            Input.endFrame();
        }
    }
}
