// Stand-in for Unity's engine (UnityEngine): objects, game objects, components, behaviours, transforms, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661 // == compares like Unity's (destroyed equals null); Equals stays by reference
namespace UnityEngine
{
    /// <summary>
    /// Game objects, components and transforms live in memory and register with EngineHost.
    /// Instantiate clones a whole object tree and maps every source object to its copy. It then
    /// copies serializable fields through that map, so references inside the tree point at the
    /// clone. Lifecycle messages such as Awake and OnEnable go out through EngineHost.Send, and
    /// nothing is sent while EngineHost.building is set.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string _name;
        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, position, rotation);
        public static void Destroy(Object obj, float t = 0f) { if (!(obj is null)) EngineHost.QueueDestroy(obj, t); }

        static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcRoot = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcRoot, null, map);
            root.name = srcRoot.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
            root.transform.localPosition = position ?? srcRoot.transform.position;
            root.transform.localRotation = position.HasValue ? rotation : srcRoot.transform.rotation;
            // AwakeTree runs here without enabling, so this call sends Awake only, unlike Unity,
            // which also sends OnEnable to the enabled behaviours of an active clone.
            if (!EngineHost.building) GameObject.AwakeTree(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag };
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            var t = go.transform;
            t.localPos = src.transform.localPos; t.localRot = src.transform.localRot; t.scale = src.transform.scale;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            foreach (var c in src.components)
                if (!(c is Transform)) { var cc = (Component)Activator.CreateInstance(c.GetType(), true); go.Attach(cc); map[c] = cc; }
            foreach (var child in src.transform.children.ToList()) CloneTree(child.gameObject, t, map);
            return go;
        }

        // Like Unity's serializer: public and [SerializeField] fields; references into the clone remapped.
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Copyable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }
        /// <summary>
        /// A field whose type is a plain class (neither string, Object, array nor List) is skipped
        /// and keeps whatever the clone's constructor set. Unity, by contrast, copies fields of
        /// [Serializable] class types.
        /// </summary>
        static bool Copyable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Copyable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0]));

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), map));
        }
        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map), i);
                    return arr;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var e in l) list.Add(CloneValue(e, map));
                    return list;
            }
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";

        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            EngineHost.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Deactivating only clears the flag and sends nothing, unlike Unity, which sends
            // OnDisable to the enabled behaviours that stop being active.
            if (value && !EngineHost.building) AwakeTree(this, true);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
            if (c is Collider2D col) EngineHost.colliders.Add(col);
        }

        // Awake of every not yet awoken behaviour of the active objects of this subtree; when an activation
        // enabled them, then OnEnable of each enabled one.
        internal static void AwakeTree(GameObject go, bool enabling = false)
        {
            if (!go.activeInHierarchy) return;
            AwakeObject(go);
            if (enabling)
                foreach (var c in go.components.ToList())
                    if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) EngineHost.Send(mb, "OnEnable");
            foreach (var child in go.transform.children.ToList()) AwakeTree(child.gameObject, enabling);
        }
        internal static void AwakeObject(GameObject go)
        {
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && go.activeInHierarchy)
                {
                    mb.awoken = true;
                    EngineHost.Send(mb, "Awake");
                }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            // Only Awake is sent here, unlike Unity, which also sends OnEnable to a component
            // added to an active object.
            if (!EngineHost.building) AwakeObject(this);
            return c;
        }
        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so turning it on or off sends nothing, unlike Unity, where setting
        /// enabled sends OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && !destroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineHost.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => EngineHost.CancelInvoke(this, methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Vector3 localPos, scale = Vector3.one;
        internal Quaternion localRot = Quaternion.identity;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 lossyScale => parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale);

        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPos);
            set => localPos = parentT == null ? value : Divide(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Transform parent { get => parentT; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, lossy = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                scale = p == null ? lossy : Divide(lossy, p.lossyScale);
            }
            if (!EngineHost.building) GameObject.AwakeTree(go);
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        static Vector3 Divide(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
    }

    public class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    /// <summary>
    /// The required type is ignored here, unlike Unity, which adds the required component when the
    /// script is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}
