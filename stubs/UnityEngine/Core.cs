// Stand-in for Unity's core object model (not the real engine): Object, GameObject, Component, Transform,
// Behaviour/MonoBehaviour, coroutines and yield instructions - only what the game's scripts call.
// The scene bookkeeping, life cycle and coroutine scheduler behind them live in the internal class Engine
// (Runtime.cs holds the public stand-in-only API used by the player and the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }

    public class Object
    {
        private static int lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private readonly int instanceId = ++lastId;
        [NonSerialized] private string objName = "";

        public virtual string name { get => objName; set => objName = value ?? ""; }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        // Unity semantics: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() => instanceId;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, null);
        /// <summary>
        /// With worldPositionStays true, only the world position is carried over here. Unity also
        /// keeps the world rotation and scale. In this stub the copy keeps the original's local
        /// scale, so under a scaled parent its world scale changes.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (!worldPositionStays || IsNull(original)) return Instantiate(original, parent);
            Transform t = original is GameObject g ? g.transform : ((Component)(Object)original).transform;
            return (T)Engine.Instantiate(original, parent, t.position);
        }
        /// <summary>
        /// In this stub the rotation argument is ignored, and the copy gets only the position.
        /// Unity also gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Instantiate(original, null, position);
        /// <summary>
        /// The rotation argument is ignored here as well. Unity applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, position);
        public static Object Instantiate(Object original) => Engine.Instantiate(original, null, null);
        public static Object Instantiate(Object original, Transform parent) => Engine.Instantiate(original, parent, null);
        /// <summary>
        /// The rotation argument is ignored in this stub. Unity gives the copy that rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, null, position);

        // Takes effect at the end of the frame (after t seconds of game time if t > 0).
        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.comps) if (c is T t) return t;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var r = new List<T>();
            foreach (var go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.comps) if (c is T t) r.Add(t);
            return r.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal bool activeSelfFlag = true;
        [NonSerialized] internal bool inScene;
        [NonSerialized] internal string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, true) { }
        public GameObject(string name, params Type[] components) : this(name, Array.Exists(components ?? new Type[0], t => t == typeof(RectTransform)), true)
        {
            if (components != null)
                foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool rect, bool scene)
        {
            this.name = name;
            Transform tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            comps.Add(tr);
            if (scene) Engine.AddNewRoot(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)comps[0];
        /// <summary>
        /// This stub accepts any string as a tag. Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value; }
        public bool CompareTag(string t) => tagName == t;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                    if (!t.go.activeSelfFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            Engine.ActivationChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in comps) if (c is T t) r.Add(t);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var r = new List<T>();
            Collect(this, includeInactive, r, true);
            return r.Count > 0 ? r[0] : default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var r = new List<T>();
            Collect(this, includeInactive, r, false);
            return r.ToArray();
        }
        // The object asked is always searched; below it, only children that are active themselves.
        private static bool Collect<T>(GameObject go, bool includeInactive, List<T> r, bool firstOnly, bool root = true)
        {
            if (!includeInactive && !root && !go.activeSelf) return false;
            foreach (var c in go.comps)
                if (c is T t) { r.Add(t); if (firstOnly) return true; }
            foreach (var ch in go.transform.children)
                if (Collect(ch.go, includeInactive, r, firstOnly, false) && firstOnly) return true;
            return false;
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transform; t != null; t = t.parentT)
                if (includeInactive || t.go.activeInHierarchy)
                    foreach (var c in t.go.comps) if (c is T r) return r;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) Engine.MakeRectTransform(this);
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (inScene)
            {
                Engine.ComponentEntersScene(c);
                if (c is MonoBehaviour mb && activeInHierarchy) Engine.AwakeAndEnable(mb);
            }
            return c;
        }

        // Active objects of the current scene only; "A/B" means an object B whose parent is named A.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in Engine.SceneObjects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parentT;
                    ok = t != null && t.go.name == parts[i];
                }
                if (ok && (!rootOnly || t.parentT == null)) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, lcEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return Engine.StartCoroutine(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = null;
            for (Type t = GetType(); t != null && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == methodName && typeof(IEnumerator).IsAssignableFrom(mi.ReturnType) && mi.GetParameters().Length == (value == null ? 0 : 1)) { m = mi; break; }
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!Engine.CanStartCoroutine(this)) return null;
            IEnumerator e;
            try { e = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
            return Engine.StartCoroutine(this, e, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.root == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] internal Vector3 localPos;
        [NonSerialized] internal Vector3 localScl = Vector3.one;

        internal Transform() { }
        internal virtual void CopyStateFrom(Transform s) { localPos = s.localPos; localScl = s.localScl; }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        public virtual Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScl;
                for (var t = parentT; t != null; t = t.parentT) s = Vector3.Scale(s, t.localScl);
                return s;
            }
        }
        public virtual Vector3 position
        {
            get => parentT == null ? localPos : parentT.position + Vector3.Scale(parentT.lossyScale, localPos);
            set
            {
                if (parentT == null) { localPos = value; return; }
                Vector3 d = value - parentT.position, s = parentT.lossyScale;
                localPos = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }
        internal static float Div(float a, float b) => b == 0 ? 0 : a / b;
        /// <summary>
        /// In this stub the rotation is always the identity, and setting it does nothing. Unity
        /// stores the rotation. Because of this, position, lossyScale, SetParent and Instantiate
        /// here never take rotation into account.
        /// </summary>
        public Quaternion rotation { get => Quaternion.identity; set { } }

        public void Translate(Vector3 translation) => position += translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself or of its own child."); return; }
            bool was = go.activeInHierarchy;
            Vector3 oldPos = position, oldScale = lossyScale;
            if (parentT != null) parentT.children.Remove(this); else Engine.RemoveRoot(go);
            parentT = p;
            if (p != null) p.children.Add(this); else if (go.inScene) Engine.AddRoot(go);
            if (worldPositionStays)
            {
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScl = new Vector3(Div(oldScale.x, ps.x), Div(oldScale.y, ps.y), Div(oldScale.z, ps.z));
                position = oldPos;
            }
            Engine.ActivationChanged(go, was);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform found = null;
                foreach (var c in t.children) if (c.go.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
    }

    // ---- coroutines and yield instructions ----
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
    /// <summary>
    /// This stub offers only isDone. Unity's AsyncOperation also has progress, priority,
    /// allowSceneActivation and the completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private volatile bool done;
        public bool isDone { get => done; internal set => done = value; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame, waitEndPass;
        internal float resumeAt;
        internal bool done;
    }

    // The engine behind the stand-in: scene registry, life cycle, coroutines, Instantiate and Destroy.
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float due)> toDestroy = new List<(Object, float)>();
        internal static bool inFrame;
        internal static int endPasses;
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        // ---- scene registry ----
        internal static void AddNewRoot(GameObject go) { go.inScene = true; roots.Add(go); }
        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToArray())
                foreach (var g in Tree(c.go)) yield return g;
        }
        internal static List<GameObject> SceneObjects()
        {
            var r = new List<GameObject>();
            foreach (var root in roots.ToArray()) Add(root, r);
            return r;
        }
        private static void Add(GameObject go, List<GameObject> r)
        {
            r.Add(go);
            foreach (var c in go.transform.children) Add(c.go, r);
        }

        internal static void ComponentEntersScene(Component c)
        {
            if (c is MonoBehaviour mb) { behaviours.Add(mb); toStart.Add(mb); }
            else if (c is Camera cam) cameras.Add(cam);
        }

        internal static void MakeRectTransform(GameObject go)
        {
            var old = go.transform;
            var rt = new RectTransform { go = go, parentT = old.parentT, localScl = old.localScl };
            rt.z = old.localPos.z;
            rt.children.AddRange(old.children);
            foreach (var c in rt.children) c.parentT = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            go.comps[0] = rt;
            old.destroyed = true;
        }

        // ---- life cycle ----
        internal static MethodInfo Method(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methodCache[(type, name)] = m;
            return m;
        }
        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                if (r is IEnumerator e && name == "Start" && CanStartCoroutine(mb)) StartCoroutine(mb, e, name);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }
        internal static bool Alive(MonoBehaviour mb) => !mb.destroyed && mb.go != null && !mb.go.destroyed && mb.go.inScene;

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!Alive(mb) || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.lcEnabled && Alive(mb) && mb.go.activeInHierarchy) { mb.lcEnabled = true; Call(mb, "OnEnable"); }
        }
        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.lcEnabled) return;
            mb.lcEnabled = false;
            Call(mb, "OnDisable");
        }
        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!Alive(mb) || !mb.go.activeInHierarchy) return;
            if (mb.enabled) AwakeAndEnable(mb); else Disable(mb);
        }
        private static List<MonoBehaviour> BehavioursIn(GameObject root)
        {
            var r = new List<MonoBehaviour>();
            foreach (var g in Tree(root))
                foreach (var c in g.comps) if (c is MonoBehaviour mb) r.Add(mb);
            return r;
        }
        // Called after a change of activeSelf or of the parent: OnEnable/Awake or OnDisable for the subtree.
        internal static void ActivationChanged(GameObject root, bool wasActive)
        {
            if (!root.inScene || root.destroyed) return;
            bool now = root.activeInHierarchy;
            if (now == wasActive) return;
            foreach (var mb in BehavioursIn(root))
            {
                if (now) AwakeAndEnable(mb);
                else if (!mb.go.activeInHierarchy)
                {
                    StopCoroutines(mb, c => true);
                    Disable(mb);
                }
            }
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Transform parent, Vector3? position)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Unity can also clone other kinds of Object, such as a ScriptableObject or a
            // Material. In this stub, anything that is neither a GameObject nor a Component throws
            // ArgumentException.
            if (src == null) throw new ArgumentException("Instantiate: only GameObjects and Components are supported by this stand-in.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy = CloneTree(src, map, pairs);
            copy.name = src.name + "(Clone)";
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            if (parent != null) { copy.transform.parentT = parent; parent.children.Add(copy.transform); }
            if (position.HasValue) copy.transform.position = position.Value;
            if (parent == null || parent.go.inScene)
            {
                foreach (var g in Tree(copy))
                {
                    g.inScene = true;
                    foreach (var c in g.comps) ComponentEntersScene(c);
                }
                if (parent == null) roots.Add(copy);
                if (copy.activeInHierarchy) foreach (var mb in BehavioursIn(copy)) AwakeAndEnable(mb);
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform, false) { activeSelfFlag = src.activeSelfFlag, tagName = src.tagName };
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.CopyStateFrom(src.transform);
            for (int i = 1; i < src.comps.Count; i++)
            {
                var sc = src.comps[i];
                var dc = (Component)Activator.CreateInstance(sc.GetType(), true);
                dc.go = dst;
                dst.comps.Add(dc);
                map[sc] = dc;
                pairs.Add((sc, dc));
            }
            foreach (var ch in src.transform.children)
            {
                var cc = CloneTree(ch.go, map, pairs);
                cc.transform.parentT = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        // Like Unity's serialisation: fields of the stand-in's own components are all copied; fields of the
        // game's scripts only when public or [SerializeField] (others keep what the constructor gave them).
        // References into the copied tree are remapped to the copy.
        private static readonly Dictionary<Type, List<(FieldInfo field, bool lenient)>> fieldCache = new Dictionary<Type, List<(FieldInfo, bool)>>();
        private static List<(FieldInfo field, bool lenient)> CopiedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var l)) return l;
            l = new List<(FieldInfo, bool)>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool lenient = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
#pragma warning disable SYSLIB0050
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
#pragma warning restore SYSLIB0050
                    if (lenient || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) l.Add((f, lenient));
                }
            }
            return fieldCache[type] = l;
        }
        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var (f, lenient) in CopiedFields(src.GetType()))
                if (TryCopy(f.GetValue(src), lenient, map, depth, out object v)) f.SetValue(dst, v);
        }

        private static bool TryCopy(object v, bool lenient, Dictionary<Object, Object> map, int depth, out object r)
        {
            r = v;
            if (v == null || v is string) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) r = m; return true; }
            Type t = v.GetType();
            if (t.IsValueType) return true;
            if (v is Events.UnityEventBase ev) { r = ev.CloneRemapped(map); return true; }
            if (v is Delegate || depth > 8) return lenient;
            if (v is Array arr)
            {
                if (arr.Rank != 1) { if (lenient) r = arr.Clone(); return lenient; }
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    if (!TryCopy(arr.GetValue(i), lenient, map, depth + 1, out var e)) return false;
                    na.SetValue(e, i);
                }
                r = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v)
                {
                    if (!TryCopy(item, lenient, map, depth + 1, out var e)) return false;
                    nl.Add(e);
                }
                r = nl;
                return true;
            }
            if (lenient && v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry de in d) { TryCopy(de.Value, true, map, depth + 1, out var e); nd[de.Key] = e; }
                r = nd;
                return true;
            }
            bool systemType = t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System");
            if (!systemType && t.IsDefined(typeof(SerializableAttribute), false))
            {
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map, depth + 1);
                r = n;
                return true;
            }
            return lenient;
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            if ((obj as GameObject ?? (obj as Component)?.gameObject)?.inScene == false) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            toDestroy.Add((obj, Time.time + t));
        }
        internal static void ProcessDestroys()
        {
            while (true)
            {
                var due = toDestroy.FindAll(d => d.due <= Time.time + 1e-5f);
                if (due.Count == 0) return;
                toDestroy.RemoveAll(d => d.due <= Time.time + 1e-5f);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var mbs = BehavioursIn(go);
                foreach (var mb in mbs) { StopCoroutines(mb, c => true); Disable(mb); }
                foreach (var mb in mbs) if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform); else roots.Remove(go);
                go.transform.parentT = null;
                foreach (var g in Tree(go))
                {
                    g.destroyed = true;
                    foreach (var c in g.comps) c.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.go?.comps.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
        internal static void Prune()
        {
            behaviours.RemoveAll(mb => !Alive(mb));
            toStart.RemoveAll(mb => mb.started || !Alive(mb));
            cameras.RemoveAll(c => c.destroyed || c.go == null || c.go.destroyed || !c.go.inScene);
            coroutines.RemoveAll(c => c.done);
        }

        // ---- coroutines ----
        internal static bool CanStartCoroutine(MonoBehaviour mb)
        {
            if (mb.go != null && mb.go.inScene && !mb.go.destroyed && mb.go.activeInHierarchy) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
            return false;
        }
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (methodName == null && !CanStartCoroutine(owner)) return null;
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner && !c.done && which(c)) c.done = true;
        }
        // Runs the coroutine up to its next yield; a yielded IEnumerator runs nested at once.
        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator ie) { co.stack.Push(ie); continue; }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                co.waitEndPass = endPasses;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }
        private static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.wait == (object)co) Step(c);
        }
        private static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.frameCount > co.waitFrame && Time.time + 1e-5f >= co.resumeAt;
                case WaitForEndOfFrame _: return false;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount > co.waitFrame;
            }
        }
        internal static void StepCoroutines(bool endOfFrame)
        {
            if (endOfFrame) endPasses++;
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Alive(co.owner) || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                bool ready = endOfFrame ? co.wait is WaitForEndOfFrame && co.waitEndPass < endPasses : Ready(co);
                if (ready) Step(co);
            }
        }
    }
}
