// Stand-in for the Unity player loop: the host (example/, tests/) drives scenes and frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Builds scene n's objects when it loads; returns false when there is no such scene.
        public static Func<int, bool> sceneBuilder;
        // Game time elapsed since Reset, and frames run.
        public static float time;
        public static int frameCount;
        // What the scripts threw: Unity logs it and goes on, so does this (each distinct error also goes to stderr once).
        public static readonly List<Exception> errors = new List<Exception>();

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static int pendingLevel = -1;
        internal static bool building;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<long> touching = new HashSet<long>();
        static readonly HashSet<GameObject> seen = new HashSet<GameObject>();

        // Everything goes (also DontDestroyOnLoad objects), time and input clear; PlayerPrefs stay.
        public static void Reset() { Reset(1); }
        public static void Reset(int seed)
        {
            foreach (GameObject go in live.ToArray()) Kill(go);
            live.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            touching.Clear();
            seen.Clear();
            errors.Clear();
            reported.Clear();
            pendingLevel = -1;
            building = false;
            time = 0f;
            frameCount = 0;
            Input.Reset();
            Application.loadedLevel = 0;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Screen.width = 800;
            Screen.height = 480;
            Social.Reset();
            Random.rng = new System.Random(seed);
        }

        // Switches to scene n at once: the old scene's objects go (but DontDestroyOnLoad ones), the builder runs,
        // then Awake runs on the new objects; Start runs at the next Frame.
        public static void LoadNow(int index)
        {
            pendingLevel = -1;
            foreach (GameObject go in live.ToArray())
                if (!go.destroyed && !go.transform.root.gameObject.keep) Kill(go);
            Application.loadedLevel = index;
            building = true;
            bool built;
            try { built = sceneBuilder != null && sceneBuilder(index); }
            finally { building = false; }
            if (!built) Report(new InvalidOperationException("no scene " + index));
            foreach (GameObject go in live.ToArray())
                if (!go.destroyed && go.activeInHierarchy) AwakeScripts(go);
        }

        // One frame of Time.deltaTime: Start, Update, coroutines, triggers, visibility, destroys, a pending LoadLevel.
        public static void Frame()
        {
            frameCount++;
            time = frameCount * Time.deltaTime;
            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour mb in scripts)
            {
                if (!mb || mb.started || !mb.enabled || !mb.go.activeInHierarchy) continue;
                if (!mb.awoken) Awake(mb);
                mb.started = true;
                Run(mb, "Start");
            }
            foreach (MonoBehaviour mb in scripts)
                if (mb && mb.started && mb.enabled && mb.go.activeInHierarchy) Call(mb, "Update");
            RunCoroutines();
            Triggers();
            Visibility();
            DestroyDue();
            Input.EndFrame();
            if (pendingLevel >= 0) LoadNow(pendingLevel);
        }
        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        // Live objects, active or not, in the order they were made.
        public static IEnumerable<GameObject> objects { get { return live.ToArray(); } }
        // First live object by name, active or not; null when none.
        public static GameObject Find(string name) { return live.Find(go => go.name == name); }

        // ---- scripts

        static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in live)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        internal static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
        }
        static void AwakeScripts(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !((MonoBehaviour)c).awoken && c) Awake((MonoBehaviour)c);
        }
        // Awake for the scripts that have not had it, on go and its children that are active in the hierarchy.
        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            AwakeScripts(go);
            foreach (Transform t in go.transform.children.ToArray()) AwakeTree(t.go);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The script's method by that name with no or one parameter, of any access, instance or static; null when none.
        static MethodInfo Method(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) { m = mi; break; }
            return methods[key] = m;
        }

        // Calls the script's method if it has one; what the script throws is logged, as Unity does.
        static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] pass = new object[ps.Length];
            if (ps.Length == 1)
                pass[0] = args.Length > 0 && args[0] != null ? args[0] : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null;
            try { return m.Invoke(m.IsStatic ? null : mb, pass); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }

        // Calls the method; one that returns IEnumerator runs on as a coroutine.
        static void Run(MonoBehaviour mb, string name, params object[] args)
        {
            IEnumerator r = Call(mb, name, args) as IEnumerator;
            if (r != null) StartCoroutine(mb, r);
        }

        static readonly HashSet<string> reported = new HashSet<string>();
        static void Report(Exception e)
        {
            errors.Add(e);
            string line = "error: " + e.GetType().Name + ": " + e.Message + FirstFrame(e);
            if (reported.Add(line)) Console.Error.WriteLine(line);   // each distinct error once
        }
        static string FirstFrame(Exception e)
        {
            string s = e.StackTrace;
            if (s == null) return "";
            s = s.TrimStart();
            int n = s.IndexOf('\n');
            return " (" + (n < 0 ? s : s.Substring(0, n)).Trim() + ")";
        }

        internal static void SendMessage(GameObject go, string name, bool withValue, object value)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!mb) continue;
                if (withValue) Run(mb, name, value); else Run(mb, name);
            }
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine to its next wait; a yielded IEnumerator runs at once as a sub-coroutine.
        static void Step(Coroutine co)
        {
            co.lastStep = frameCount;
            co.wait = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                if (y is Coroutine && ((Coroutine)y).done) continue;
                co.wait = y is WaitForSeconds ? (object)(time + ((WaitForSeconds)y).seconds) : y;
                return;
            }
            co.done = true;
            foreach (Coroutine w in coroutines.ToArray()) if (w.wait == co && !w.done && w.owner) Step(w);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !co.owner) { co.done = true; coroutines.Remove(co); continue; }
                if (co.lastStep == frameCount || !co.owner.go.activeInHierarchy) continue;
                if (co.wait is float && time < (float)co.wait - 1e-4f) continue;
                if (co.wait is Coroutine && !((Coroutine)co.wait).done) continue;
                Step(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        // ---- objects

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, source.name + "(Clone)", map);
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component) CopyFields((Component)kv.Key, (Component)kv.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(true);   // a prefab may be inactive; the copy is active, and its scripts get Awake
            return map[original];
        }

        static GameObject CopyTree(GameObject source, string name, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            foreach (Component c in source.components)
                map[c] = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.go, child.go.name, map);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
                if (!child.go.activeSelf) childCopy.SetActive(false);
            }
            return copy;
        }

        // Every instance field, through the base classes, shallow; references into the original point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform)
            {
                Transform a = (Transform)from, b = (Transform)to;
                b.localScale = a.localScale;
                b.rotation = a.rotation;
                return;
            }
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Remap(f.GetValue(from), map));
            }
            // renderer.material is each renderer's own
            Renderer r = from as Renderer;
            if (r != null) ((Renderer)to).material = new Material { name = r.material.name, color = r.material.color, mainTexture = r.material.mainTexture };
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object mapped;
            if (o is not null) return map.TryGetValue(o, out mapped) ? mapped : o;
            Array a = v as Array;
            if (a != null && a.Rank == 1)
            {
                Array b = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
                return b;
            }
            if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) list.Add(Remap(e, map));
                return list;
            }
            return v;
        }

        static void DestroyDue()
        {
            List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => p.Value <= time + 1e-4f);
            pendingDestroys.RemoveAll(p => p.Value <= time + 1e-4f);
            foreach (KeyValuePair<Object, float> p in due)
            {
                if (p.Key.destroyed) continue;
                if (p.Key is GameObject) Kill((GameObject)p.Key);
                else if (p.Key is Transform) continue;
                else if (p.Key is Component) { ((Component)p.Key).go.components.Remove((Component)p.Key); p.Key.destroyed = true; }
                else p.Key.destroyed = true;
            }
        }

        // Destroys the object now, with its children and components.
        static void Kill(GameObject go)
        {
            foreach (Transform t in go.transform.children.ToArray()) Kill(t.go);
            if (go.transform.parent is not null) go.transform.parent.children.Remove(go.transform);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            live.Remove(go);
            seen.Remove(go);
        }

        // ---- triggers and visibility

        // Where two active colliders of two bodies, whose layers meet, start to overlap (their boxes: position, and scale
        // multiplied down the parents), OnTriggerEnter(other) runs on every script of both objects and of their bodies.
        static void Triggers()
        {
            List<Collider> cs = Colliders(~0);
            Vector3[] p = new Vector3[cs.Count], half = new Vector3[cs.Count];
            GameObject[] body = new GameObject[cs.Count];
            for (int i = 0; i < cs.Count; i++)
            {
                body[i] = Body(cs[i]);
                Vector3 s = cs[i].transform.lossyScale;
                p[i] = cs[i].transform.position;
                half[i] = new Vector3(Math.Abs(s.x) / 2f, Math.Abs(s.y) / 2f, 0f);
            }
            HashSet<long> now = new HashSet<long>();
            List<Collider[]> enter = new List<Collider[]>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    if (body[i] == body[j] || !Meets(a, b) || !Meets(b, a) || Math.Abs(p[i].x - p[j].x) >= half[i].x + half[j].x || Math.Abs(p[i].y - p[j].y) >= half[i].y + half[j].y) continue;
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    now.Add(key);
                    if (!touching.Contains(key)) enter.Add(new Collider[] { a, b });
                }
            touching = now;
            foreach (Collider[] pair in enter)
            {
                TriggerEnter(pair[0], pair[1]);
                TriggerEnter(pair[1], pair[0]);
            }
        }

        static GameObject Body(Collider c) { Rigidbody r = c.attachedRigidbody; return r != null ? r.go : c.go; }
        static bool Meets(Collider c, Collider other) { return c.meets == null || c.meets(other); }

        static void TriggerEnter(Collider self, Collider other)
        {
            if (!self || !other) return;
            List<Component> cs = new List<Component>(self.go.components);
            if (Body(self) != self.go) cs.AddRange(Body(self).components);
            foreach (Component c in cs)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!mb) continue;
                Run(mb, "OnTriggerEnter", other);
            }
        }

        // Active colliders on objects active in the hierarchy, whose layer is in the mask.
        internal static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in live)
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is Collider) list.Add((Collider)c);
            }
            return list;
        }

        internal static bool Contains(Collider c, float x, float y)
        {
            Vector3 p = c.transform.position, s = c.transform.lossyScale;
            return Math.Abs(p.x - x) <= Math.Abs(s.x) / 2f && Math.Abs(p.y - y) <= Math.Abs(s.y) / 2f;
        }

        // Objects active in the hierarchy whose scripts answer OnBecameVisible or OnBecameInvisible are told when
        // their position enters or leaves the camera's box; one that was never seen is not told it is unseen.
        static void Visibility()
        {
            foreach (GameObject go in live.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || !Watches(go)) continue;
                Vector3 p = go.transform.position;
                bool inside = Math.Abs(p.x) <= Camera.halfWidth && Math.Abs(p.y) <= Camera.halfHeight;
                if (inside == seen.Contains(go)) continue;
                if (inside) seen.Add(go); else seen.Remove(go);
                SendMessage(go, inside ? "OnBecameVisible" : "OnBecameInvisible", false, null);
            }
        }

        static bool Watches(GameObject go)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour && (Method(c.GetType(), "OnBecameVisible") != null || Method(c.GetType(), "OnBecameInvisible") != null)) return true;
            return false;
        }
    }

    // One fixed orthographic view: the world box x in [-halfWidth, halfWidth], y in [-halfHeight, halfHeight] fills the
    // screen (800x480: 200 pixels a world unit, the world origin at the screen's centre); the camera sits at z = -10.
    public sealed class Camera : Behaviour
    {
        public const float halfHeight = 1.2f, z = -10f;
        public static float halfWidth { get { return halfHeight * Screen.width / Screen.height; } }
        static float pixels { get { return Screen.height / (2f * halfHeight); } }
        static Camera fallback;

        // The camera of the active object tagged MainCamera, else one the engine keeps.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null) return c;
                }
                return fallback ?? (fallback = (Camera)new GameObject("Main Camera", false).Attach(new Camera()));
            }
        }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), direction = new Vector3(0f, 0f, 1f) }; }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3((position.x - Screen.width / 2f) / pixels, (position.y - Screen.height / 2f) / pixels, z + position.z);
        }
        // The inverse of the fixed orthographic mapping: where a world point shows on the screen.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixels + Screen.width / 2f, position.y * pixels + Screen.height / 2f, position.z - z);
        }
    }

    public sealed class Physics
    {
        // Without a mask every layer but Ignore Raycast (2) counts.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, ~(1 << 2)); }
        // The nearest (lowest z) active collider whose box holds the ray's x and y, within the distance from the ray's origin.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            foreach (Collider c in Engine.Colliders(layerMask))
            {
                float cz = c.transform.position.z;
                if (!Engine.Contains(c, ray.origin.x, ray.origin.y) || cz - ray.origin.z > distance) continue;
                if (hitInfo.collider == null || cz < hitInfo.collider.transform.position.z) hitInfo.collider = c;
            }
            return hitInfo.collider != null;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    // A running coroutine: a stack of enumerators (the innermost runs) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int lastStep;
        internal bool done;
    }
    // No network: a request is done the next frame, with no data.
    public sealed class WWW
    {
        public WWW(string url) { }
        // No picture came: the texture is left 8x8, as Unity leaves it for a failed load.
        public void LoadImageIntoTexture(Texture2D tex) { tex.width = tex.height = 8; }
    }
}
