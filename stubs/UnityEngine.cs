// Stand-in for the Unity engine (namespace UnityEngine): not Unity, only the members the game's
// scripts use, each doing what Unity does for them (life cycle, coroutines, scenes, transforms,
// cameras, raycasts, input, time, PlayerPrefs, Resources). The host drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: scenes, the frame loop, pause and quit.</summary>
    public static class Engine
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static List<Component> built;
        static string pendingScene;
        public static string CurrentScene { get; private set; }
        public static bool QuitRequested { get; private set; }
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        /// <summary>Drops every object and sets a fresh clock, input and data folder.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Object.DestroyImmediate(go);
            objects.Clear(); components.Clear(); coroutines.Clear(); toDestroy.Clear(); Errors.Clear();
            pendingScene = null; CurrentScene = null; QuitRequested = false;
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Input.Clear(); Input.touches = new Touch[0]; Input.mousePosition = Vector3.zero;
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load();
        }

        /// <summary>Builds a scene at once, as a load at the end of a frame does.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.dontDestroy && !go.destroyed) Object.DestroyImmediate(go);
            CurrentScene = name;
            built = new List<Component>();
            try { builders[name](); }
            finally
            {
                List<Component> list = built;
                built = null;
                foreach (Component c in list) Awaken(c);
            }
        }

        internal static void RequestLoad(string name) { pendingScene = name; }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, end of frame, destroys, load.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour b in Live())
                if (!b.started && b.awoken) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Live()) Call(b, "Update");
            RunCoroutines(false);
            foreach (MonoBehaviour b in Live()) Call(b, "LateUpdate");
            RunCoroutines(true);
            foreach (Object o in toDestroy.ToArray()) Object.DestroyImmediate(o);
            toDestroy.Clear();
            Input.Clear();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

        internal static void Quit()
        {
            Broadcast("OnApplicationQuit");
            QuitRequested = true;
        }

        static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                if (!b.destroyed) Call(b, method, args);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return components.OfType<MonoBehaviour>().ToArray()
                .Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.startedFrame == Time.frameCount && !endOfFrame) continue;
                object w = c.waiting;
                bool ready = endOfFrame ? w is WaitForEndOfFrame
                    : w == null || (w is WaitForSeconds s && Time.time >= s.until) || (w is Coroutine n && n.done);
                if (ready) c.Resume();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Awaken(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed) Call(b, "OnEnable");
        }

        internal static object Call(Component target, string method, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), method, args.Length);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
                return result;
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); return null; }
        }

        internal static void Report(Exception ex)
        {
            Errors.Add(ex);
            Console.WriteLine("Exception: " + ex);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argc)
        {
            if (!methods.TryGetValue((type, name, argc), out MethodInfo found))
                methods[(type, name, argc)] = found = Lookup(type, name, argc);
            return found;
        }

        static MethodInfo Lookup(Type t, string name, int argc)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc) return m;
            return null;
        }

        /// <summary>Marks an object as an asset (a prefab): out of the scene until instantiated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            return go;
        }
    }

    public class Object
    {
        internal bool destroyed;
        string ownName;
        public virtual string name { get { return ownName; } set { ownName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the bare name, unlike Unity, whose ToString appends the type in parentheses after
        /// the name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object o)
        {
            if (o != null && !Engine.toDestroy.Contains(o)) Engine.toDestroy.Add(o);
        }

        public static void DestroyImmediate(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyImmediate(child.gameObject);
                foreach (Component c in go.comps.ToArray()) if (!(c is Transform)) DestroyImmediate(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = go.transform.destroyed = true;
                Engine.components.Remove(go.transform);
                Engine.objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Transform && !c.gameObject.destroyed) { DestroyImmediate(c.gameObject); return; }
                if (c is MonoBehaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Engine.Call(b, "OnDisable");
                c.destroyed = true;
                c.gameObject.comps.Remove(c);
                Engine.components.Remove(c);
            }
            else o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            // Unity only keeps root objects (or components on root objects) across loads and
            // ignores a child. This stub instead marks the root of whatever it is given, so the
            // child's whole hierarchy survives the next LoadScene.
            go.transform.root.gameObject.dontDestroy = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            Object[] found = Engine.components.Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
            Array typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }

        /// <summary>Copies a whole hierarchy; references inside it point at the copy.</summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> made = new List<Component>();
            GameObject copy = Copy(source, null, map, made);
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in made)
                foreach (FieldInfo f in ScriptFields(c.GetType())) f.SetValue(c, Remap(f.GetValue(c), map));
            foreach (Component c in made)
                if (Engine.built != null) Engine.built.Add(c); else Engine.Awaken(c);
            return original is GameObject ? copy : map[original];
        }

        /// <summary>The fields of a component's own class and its bases, not the engine's bookkeeping.</summary>
        static IEnumerable<FieldInfo> ScriptFields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
                if (t != typeof(Behaviour) && t != typeof(MonoBehaviour))
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        yield return f;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            // Only a field that holds an Object directly, or an Object array, is pointed at the
            // copy. Unity also remaps serialized lists and nested serializable data; here such
            // values keep pointing at the original hierarchy.
            if (value is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Object[] arr && arr.Any(e => !ReferenceEquals(e, null) && map.ContainsKey(e)))
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr[i], map), i);
                return copy;
            }
            return value;
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject go = new GameObject(parent == null ? src.name + "(Clone)" : src.name);
            go.tag = src.tag; go.layer = src.layer; go.activeSelf = src.activeSelf;
            map[src] = go; map[src.transform] = go.transform;
            if (parent != null) go.transform.SetParentLocal(parent);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                Component n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                // Copies every instance field of the script, private and non-serialized ones
                // included. Unity's Instantiate carries over only serialized fields and leaves the
                // rest at their defaults.
                foreach (FieldInfo f in ScriptFields(c.GetType())) f.SetValue(n, f.GetValue(c));
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                go.Attach(n);
                map[c] = n;
                made.Add(n);
            }
            foreach (Transform child in src.transform.children) Copy(child.gameObject, go.transform, map, made);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool dontDestroy, asset;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            comps.Add(c);
            Engine.components.Add(c);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
        }

        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value) { Activate(value, false); }
        [Obsolete] public void SetActiveRecursively(bool value) { Activate(value, true); }

        void Activate(bool value, bool recursive)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(transform, tree);
            bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
            if (recursive) foreach (GameObject g in tree) g.activeSelf = value;
            else activeSelf = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] == tree[i].activeInHierarchy) continue;
                foreach (Component c in tree[i].comps.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || Engine.built != null) continue;
                    if (before[i]) { if (b.awoken && b.enabled) Engine.Call(b, "OnDisable"); }
                    else if (!b.awoken) Engine.Awaken(b);
                    else if (b.enabled) Engine.Call(b, "OnEnable");
                }
            }
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.children) Collect(c, list);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (Engine.built != null) Engine.built.Add(c); else Engine.Awaken(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return comps.FirstOrDefault(c => type.IsInstanceOfType(c)); }

        /// <summary>
        /// A message that no component on the object handles is dropped silently here. Unity's
        /// default SendMessage requires a receiver and logs an error in that case.
        /// </summary>
        public void SendMessage(string method) { foreach (Component c in comps.ToArray()) Engine.Call(c, method); }
        public void SendMessage(string method, object value) { foreach (Component c in comps.ToArray()) Engine.Call(c, method, value); }

        public static GameObject Find(string name)
        {
            // Matches the whole name exactly. Unity's GameObject.Find treats a name containing '/'
            // as a path through the hierarchy; that form finds nothing here unless an object is
            // literally named so.
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag just gives an empty array here, unlike Unity, which throws for a
            // tag that is not defined.
            return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waiting;
        internal int startedFrame;
        internal bool done;

        internal void Resume()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception ex) { Engine.Report(ex); more = false; }
            if (!more) { done = true; return; }
            waiting = routine.Current;
            if (waiting is WaitForSeconds s) s.until = Time.time + s.seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine, startedFrame = Time.frameCount };
            Engine.coroutines.Add(c);
            c.Resume();
            return c;
        }

        public Coroutine StartCoroutine(string method)
        {
            return StartCoroutine((IEnumerator)Engine.Find(GetType(), method, 0).Invoke(this, null));
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void SetParentLocal(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
        }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                SetParentLocal(value);
                position = pos; rotation = rot;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
        }

        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// Looks only at direct children by exact name. Unity also accepts a '/'-separated path to
        /// reach deeper descendants.
        /// </summary>
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }
        public void Translate(Vector3 v) { position += rotation * v; }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }
    public class Texture : Object { }
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }
    public class Mesh : Object
    {
        public Vector2[] uv = new Vector2[0];
        internal MeshFilter user;
    }
    /// <summary>mesh is this filter's own copy, made on first use (a clone's too).</summary>
    public class MeshFilter : Component
    {
        Mesh own;
        public Mesh mesh
        {
            get
            {
                if (own == null || own.user != this) own = new Mesh { uv = own == null ? new Vector2[0] : own.uv, user = this };
                return own;
            }
        }
    }
    public class Renderer : Component
    {
        public Material material;
    }
    public class Rigidbody : Component
    {
        /// <summary>
        /// No simulation runs in this stub, so a Rigidbody never applies gravity or moves its
        /// object. Only the field is kept.
        /// </summary>
        public bool freezeRotation;
    }
    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        /// <summary>
        /// Only BoxCollider overrides this, so any other Collider subclass is never hit by
        /// Physics.Raycast and reports zero-size bounds.
        /// </summary>
        internal virtual bool Raycast(Ray ray, out float distance) { distance = 0; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 half = Half(), e = Vector3.zero;
                Quaternion r = transform.rotation;
                Vector3[] axes = { r * Vector3.right * half.x, r * Vector3.up * half.y, r * Vector3.forward * half.z };
                foreach (Vector3 a in axes) e += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
                return new Bounds(transform.TransformPoint(center), e * 2);
            }
        }

        Vector3 Half()
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (ray.origin - transform.TransformPoint(center)), d = inv * ray.direction, h = Half();
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], hi = h[i];
                if (Math.Abs(di) < 1e-9f) { if (oi < -hi || oi > hi) { distance = 0; return false; } continue; }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0;
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider on an active object that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in Engine.components.OfType<Collider>())
            {
                // Every layer is tested. Unity's Physics.Raycast without a mask skips the Ignore
                // Raycast layer, and a collider on that layer would be hit here.
                if (!c.enabled || !c.gameObject.activeInHierarchy || !c.Raycast(ray, out float d) || d >= best) continue;
                best = d;
                hit = new RaycastHit { collider = c };
            }
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        public int cullingMask = -1;
        public Rect rect = new Rect(0, 0, 1, 1);
        float fixedAspect;

        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); }
        }
        public static Camera[] allCameras
        {
            get { return Engine.components.OfType<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray(); }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }
        public float aspect
        {
            get { Rect p = pixelRect; return fixedAspect > 0 ? fixedAspect : p.width / p.height; }
            set { fixedAspect = value; }
        }

        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        }

        /// <summary>Pixels from the bottom-left of the screen; z is the depth along the view.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = HalfHeight(l.z);
            Rect r = pixelRect;
            return new Vector3(r.x + (l.x / (hh * aspect) + 1) / 2 * r.width, r.y + (l.y / hh + 1) / 2 * r.height, l.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Rect r = pixelRect;
            float nx = (s.x - r.x) / r.width * 2 - 1, ny = (s.y - r.y) / r.height * 2 - 1;
            float hh = HalfHeight(1);
            if (orthographic)
                return new Ray(transform.position + transform.rotation * new Vector3(nx * hh * aspect, ny * hh, 0), transform.forward);
            return new Ray(transform.position, transform.rotation * new Vector3(nx * hh * aspect, ny * hh, 1));
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public void Normalize() { this = normalized; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>Turns about z first, then x, then y.</summary>
        public static Quaternion Euler(float ex, float ey, float ez)
        {
            return Axis(Vector3.up, ey) * Axis(Vector3.right, ex) * Axis(Vector3.forward, ez);
        }
        public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
        static Quaternion Axis(Vector3 a, float degrees)
        {
            float h = degrees * Mathf.Deg2Rad / 2, s = (float)Math.Sin(h);
            return new Quaternion(a.x * s, a.y * s, a.z * s, (float)Math.Cos(h));
        }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
                float ax = (float)Math.Asin(Mathf.Clamp(-f.y, -1, 1)), ay, az;
                if (Math.Abs(f.y) < 0.9999f)
                {
                    ay = (float)Math.Atan2(f.x, f.z);
                    az = (float)Math.Atan2(r.y, u.y);
                }
                else
                {
                    ay = (float)Math.Atan2(-r.z, r.x);
                    az = 0;
                }
                return new Vector3(Wrap(ax * Mathf.Rad2Deg), Wrap(ay * Mathf.Rad2Deg), Wrap(az * Mathf.Rad2Deg));
            }
        }
        static float Wrap(float a) { a %= 360; if (a < 0) a += 360; return a; }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }
        static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
            // This is a normalized straight-line blend, not a true spherical one. It reaches the
            // same end points but does not turn at a constant angular speed as Unity's Slerp does.
            // For example, between identity and 90° about y, t = 0.25 gives about 19.5° rather
            // than 22.5°.
            Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        /// <summary>
        /// Compares every channel exactly, unlike Unity, whose Color equality is approximate. Two
        /// colours that differ only by float rounding count as unequal here.
        /// </summary>
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
        public bool Contains(Vector3 p) { return Contains((Vector2)p); }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int seed { set { rng = new System.Random(value); } }
        public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }
        public static int Range(int min, int max) { return max <= min ? min : min + rng.Next(max - min); }
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Only Escape is defined. Other keys from Unity's KeyCode do not exist in this stub, and a key
    /// is pressed only when the host adds it to keysDown.
    /// </summary>
    public enum KeyCode { None, Escape }

    /// <summary>The host sets each frame's input before Engine.Step; one-frame flags clear after it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp;
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        internal static void Clear() { mouseDown = mouseUp = false; keysDown.Clear(); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 is ever reported. Unity also reports the right and middle buttons (1 and
        /// 2), which always read false here.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        /// <summary>
        /// Only "Fire1" is known, and it follows the left mouse flags. Any other name gives false
        /// here, while Unity reads buttons by name from its input settings.
        /// </summary>
        public static bool GetButtonDown(string name) { return name == "Fire1" && mouseDown; }
        public static bool GetButtonUp(string name) { return name == "Fire1" && mouseUp; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

    public static class Screen
    {
        /// <summary>
        /// Plain fields the host may overwrite, fixed at 800 by 480 and 160 dpi unless changed.
        /// Unity reports the real display.
        /// </summary>
        public static int width = 800, height = 480;
        public static float dpi = 160;
        public static ScreenOrientation orientation
        {
            // Derived only from width and height, so any wider-than-tall screen reads as
            // LandscapeLeft. Unity reports the device's actual orientation, including
            // LandscapeRight and PortraitUpsideDown.
            get { return width > height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait; }
        }
        /// <summary>The sizes the screen offers; the current one last.</summary>
        public static Resolution[] resolutions { get { return new[] { new Resolution { width = width, height = height } }; } }
    }

    public enum SystemLanguage
    {
        Chinese, Czech, Danish, English, Finnish, French, German, Greek, Indonesian, Italian, Japanese,
        Korean, Lithuanian, Norwegian, Portuguese, Russian, Spanish, Swedish, Thai, Turkish, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// A settable field fixed at English by default, where Unity reads the operating system's
        /// language.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string persistentDataPath { get; internal set; }
        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        /// <summary>
        /// Loads at the end of the frame exactly as LoadLevel does, with nothing in the background.
        /// The returned AsyncOperation carries no progress or completion state, unlike Unity's.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestLoad(name); return new AsyncOperation(); }
        /// <summary>
        /// Unity writes PlayerPrefs to disk when the player quits. This stub does not, so values
        /// set since the last PlayerPrefs.Save are lost when the host resets.
        /// </summary>
        public static void Quit() { Engine.Quit(); }
    }

    /// <summary>Kept in memory; Save writes them to a file in the data folder, read at start.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static int GetInt(string key, int fallback) { return values.TryGetValue(key, out string v) ? int.Parse(v) : fallback; }
        public static float GetFloat(string key, float fallback)
        {
            return values.TryGetValue(key, out string v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : fallback;
        }
        public static string GetString(string key, string fallback) { return values.TryGetValue(key, out string v) ? v : fallback; }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    /// <summary>Reads Resources/&lt;path&gt;.&lt;any extension&gt; beside the program.</summary>
    public static class Resources
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(TextAsset)); }
        /// <summary>
        /// The type argument is ignored. Any file found comes back as a TextAsset holding its raw
        /// bytes, whereas Unity returns an asset of the requested type or null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset { name = path, bytes = File.ReadAllBytes(file) };
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menu) { }
    }
}
