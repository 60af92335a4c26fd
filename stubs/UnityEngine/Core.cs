// Stand-in for UnityEngine's object model: Object (fake null), Component, MonoBehaviour, GameObject, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;

        public string name;
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Engine.time + t)); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keep = true;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, position, rotation);
        }
        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed, yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name; }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        /// <summary>
        /// Unity 4's audio gives null when the object has no AudioSource; this stub adds one and
        /// returns it instead.
        /// </summary>
        public AudioSource audio { get { return go.Need<AudioSource>(); } }
        /// <summary>
        /// Unity 4's guiTexture gives null when there is no GUITexture; this stub adds one and
        /// returns it.
        /// </summary>
        public GUITexture guiTexture { get { return go.Need<GUITexture>(); } }
        public Renderer renderer { get { return go.renderer; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;     // a DontDestroyOnLoad root
        bool activeSelfFlag = true;
        readonly Transform trans;

        public int layer;
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool listed)
        {
            this.name = name;
            trans = (Transform)Attach(new Transform());
            if (listed) Engine.live.Add(this);
        }

        // Adds the component; a script gets Awake at once when the object is active (outside a scene build).
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return trans;
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour && activeInHierarchy && !Engine.building) Engine.Awake((MonoBehaviour)c);
            return c;
        }
        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        internal Component Attach(Component c)
        {
            c.go = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        internal T Need<T>() where T : Component, new() { return GetComponent<T>() ?? AddComponent<T>(); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return components.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, false, null); }
        // Calls the method on every script of the object, with the value where it takes one (static methods too).
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, true, value); }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy { get { return activeSelfFlag && (trans.parent is null || trans.parent.go.activeInHierarchy); } }
        // Unity 4's obsolete flag: reads as activeInHierarchy, sets as SetActive.
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            activeSelfFlag = value;
            if (value && !Engine.building) Engine.AwakeTree(this);
        }
        public void SetActiveRecursively(bool state)
        {
            activeSelfFlag = state;
            for (int i = 0; i < trans.childCount; i++) trans.GetChild(i).go.SetActiveRecursively(state);
            if (state && !Engine.building) Engine.AwakeTree(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return trans; } }
        // Unity would give null without a Renderer; the callers reach for its material, so one is added.
        public Renderer renderer { get { return Need<Renderer>(); } }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws a
            // UnityException.
            foreach (GameObject go in Engine.live) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.live.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    // Position is the parent's position plus the local one (no rotation or scale in between); scale multiplies down the chain.
    public class Transform : Component
    {
        Transform parentTrans;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 position
        {
            get { return parentTrans is null ? localPosition : Add(parentTrans.position, localPosition, 1f); }
            set { localPosition = parentTrans is null ? value : Add(value, parentTrans.position, -1f); }
        }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform p = parentTrans; p is not null; p = p.parentTrans) s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
                return s;
            }
        }
        // Setting the parent keeps the world position.
        public Transform parent
        {
            get { return parentTrans; }
            set
            {
                Vector3 world = position;
                if (parentTrans is not null) parentTrans.children.Remove(this);
                parentTrans = value;
                if (value is not null) value.children.Add(this);
                position = world;
            }
        }
        public Transform root { get { return parentTrans is null ? this : parentTrans.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only a direct child whose name matches exactly is found; Unity's Find and FindChild also
        /// follow a slash-separated path down through the children.
        /// </summary>
        public Transform FindChild(string name) { return children.Find(c => c.go.name == name); }
        // Rotation is kept as Euler angles, summed.
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            // The relativeTo argument is ignored and the angles are added to the Euler angles,
            // unlike Unity, which rotates in the object's own space or in world space as the
            // argument says.
            Vector3 e = rotation.eulerAngles;
            rotation = new Quaternion { eulerAngles = new Vector3((e.x + xAngle) % 360f, (e.y + yAngle) % 360f, (e.z + zAngle) % 360f) };
        }

        static Vector3 Add(Vector3 a, Vector3 b, float k) { return new Vector3(a.x + k * b.x, a.y + k * b.y, a.z + k * b.z); }
    }

    // A collider without a Rigidbody of its own is a part of the body of the nearest parent that has one: what it meets
    // is told to that body's scripts too. `meets` stands in for the layer collision matrix the scene sets: which
    // colliders this one's layer meets (null: all).
    public class Collider : Component
    {
        public Func<Collider, bool> meets;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parent)
                {
                    Rigidbody r = t.go.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }
    }
    public class Rigidbody : Component { }
    public class Renderer : Component
    {
        Material mat;
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
    }
    public class Material : Object { public Color color { get; set; } = Color.white; public Texture mainTexture { get; set; } }
    public sealed class GUITexture : Behaviour { }
    public class Texture : Object { public int width { get; set; } public int height { get; set; } }
    public sealed class Texture2D : Texture { public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; } }
    public sealed class AudioClip : Object { }
    // Sound is state only: nothing is heard.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public void Play() { isPlaying = true; }
        // The clip of the last one-shot, kept for the host to show.
        public AudioClip lastOneShot;
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
        public void Stop() { isPlaying = false; }
    }
    public sealed class Resources
    {
        // An AudioClip named by the path's last part.
        public static Object Load(string path) { return new AudioClip { name = path.Substring(path.LastIndexOf('/') + 1) }; }
    }
}
