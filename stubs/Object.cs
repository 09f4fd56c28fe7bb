// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): no rendering, no physics, no animation playback. It keeps the
// hierarchy, components, life cycle messages and coroutines that the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute { }

    public class Object
    {
        string m_name = "";
        internal bool m_destroyed;
        internal bool m_pendingDestroy;

        public string name { get { return m_name; } set { m_name = value ?? ""; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && m_destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null) return;
            // The delay t is ignored: the object is queued for the end of the current frame, while
            // Unity waits t seconds before destroying it.
            Player.QueueDestroy(obj);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored, so an asset is destroyed like any other object, while
        /// Unity refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (obj == null) return;
            Player.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of the hierarchy is marked to survive scene loads, while Unity keeps only
            // root objects this way and warns when it is given a child.
            if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Player.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Player.Clone(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Player.Clone(original, null, null, parent);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Player.Clone(original, position, rotation, null);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_keepOnLoad;
        internal bool m_isAsset;
        Transform m_transform;

        /// <summary>
        /// Any string is accepted, while Unity rejects a tag that the project does not define.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            m_isAsset = Player.BuildingAsset;
            // Every object gets a RectTransform here, while Unity gives a plain Transform to
            // objects outside a UI.
            m_transform = new RectTransform();
            m_transform.Attach(this);
            m_components.Add(m_transform);
            if (!m_isAsset) Player.AddRoot(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        internal bool isAsset { get { return m_isAsset; } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            // Deactivating sends nothing, while Unity calls OnDisable on the enabled scripts of
            // objects that become inactive.
            if (value && activeInHierarchy) Player.Activated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                // A UI object's transform becomes a RectTransform in place, as in the editor.
                return m_transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            m_components.Add(c);
            Player.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            return m_components.Where(c => !c.m_destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T own = GetComponent<T>();
            if (own != null && !own.Equals(null)) return own;
            foreach (Transform child in transform.m_children.ToArray())
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null && !found.Equals(null)) return found;
            }
            return default(T);
        }

        /// <summary>
        /// A message that no component receives is ignored silently, while Unity's default
        /// SendMessage logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in m_components.ToArray())
                if (!c.m_destroyed) Player.Invoke(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Player.Roots())
            {
                GameObject found = FindActive(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.m_activeSelf || go.m_destroyed) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform.m_children)
            {
                GameObject found = FindActive(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        GameObject m_gameObject;

        internal void Attach(GameObject go) { m_gameObject = go; }

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public new string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public void SendMessage(string methodName, object value = null) { m_gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && this is MonoBehaviour mb && mb.m_awoken)
                    Player.Invoke(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal float m_waitUntil = -1f;
        internal int m_lastFrame;
        internal bool m_done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_started;
        [NonSerialized] internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_stack.Push(routine);
            m_coroutines.Add(co);
            Player.Step(this, co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_coroutines) co.m_done = true;
            m_coroutines.Clear();
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
