// Stand-in for the Unity engine's player loop: scenes registered by the host, Awake/OnEnable/Start,
// FixedUpdate, Update, coroutines and LateUpdate each frame, then the end of the frame destroys
// what was destroyed and loads the scene that was asked for. Instantiate copies a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<Component> s_pendingAwake = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static int s_defer;
        static string s_sceneToLoad;

        /// <summary>While true, new GameObjects are assets (prefabs): never found, updated or awoken.</summary>
        internal static bool BuildingAsset;
        public static bool HasQuit { get; private set; }
        static int FrameCount;
        public static TextWriter Log = Console.Out;

        public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

        /// <summary>Builds an asset (a prefab) outside the scene.</summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            bool was = BuildingAsset;
            BuildingAsset = true;
            try { return build(); }
            finally { BuildingAsset = was; }
        }

        public static void Boot(string firstScene)
        {
            PlayerPrefs.Load();
            BuildScene(firstScene);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !HasQuit; i++) Frame();
        }

        public static void Frame()
        {
            FrameCount++;
            Time.Advance();
            RunStarts();
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero, one or
            // several times per frame to keep a fixed time step.
            foreach (MonoBehaviour mb in Live()) Send(mb, "FixedUpdate");
            RunStarts();
            foreach (MonoBehaviour mb in Live()) Send(mb, "Update");
            // Coroutines of an inactive object are only skipped here and resume once it is active
            // again, whereas Unity stops them all when the object is deactivated.
            foreach (MonoBehaviour mb in AllBehaviours().Where(b => b.gameObject.activeInHierarchy))
                foreach (Coroutine co in mb.m_coroutines.ToArray())
                    if (!co.m_done && co.m_waitUntil <= Time.time && co.m_lastFrame != FrameCount) Step(mb, co);
            foreach (MonoBehaviour mb in Live()) Send(mb, "LateUpdate");
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object[] queue = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            Application.FlushScreenshot();
            if (s_sceneToLoad != null)
            {
                string scene = s_sceneToLoad;
                s_sceneToLoad = null;
                foreach (GameObject root in s_roots.ToArray())
                    if (!root.m_keepOnLoad) DestroyNow(root);
                BuildScene(scene);
            }
        }

        static void BuildScene(string name)
        {
            if (!s_scenes.TryGetValue(name, out Action build))
                throw new ArgumentException("Scene '" + name + "' is not registered by the host");
            s_defer++;
            try { build(); }
            finally { s_defer--; }
            FlushAwake();
        }

        internal static void LoadScene(string name) { s_sceneToLoad = name; }

        internal static void Quit()
        {
            if (HasQuit) return;
            foreach (Component c in AllComponents().ToArray()) Invoke(c, "OnApplicationQuit", null);
            PlayerPrefs.Save();
            HasQuit = true;
        }

        public static IEnumerable<GameObject> Roots() { return s_roots.ToArray(); }
        internal static void AddRoot(GameObject go) { if (!go.m_isAsset && !s_roots.Contains(go)) s_roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.m_children.ToArray())
                foreach (GameObject g in Walk(child.gameObject)) yield return g;
        }

        internal static IEnumerable<GameObject> AllObjects() { return s_roots.ToArray().SelectMany(Walk); }

        static IEnumerable<Component> AllComponents()
        {
            return AllObjects().SelectMany(g => g.m_components.ToArray()).Where(c => !c.m_destroyed);
        }

        static IEnumerable<MonoBehaviour> AllBehaviours() { return AllComponents().OfType<MonoBehaviour>(); }

        static List<MonoBehaviour> Live()
        {
            return AllBehaviours().Where(b => b.m_started && b.enabled && b.gameObject.activeInHierarchy).ToList();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                List<MonoBehaviour> pending = AllBehaviours()
                    .Where(b => b.m_awoken && !b.m_started && b.enabled && b.gameObject.activeInHierarchy).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.m_started || mb.m_destroyed) continue;
                    mb.m_started = true;
                    Send(mb, "Start");
                }
            }
        }

        static void Send(MonoBehaviour mb, string message)
        {
            if (!mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Invoke(mb, message, null);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.m_isAsset) return;
            if (s_defer > 0) { s_pendingAwake.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Awake(c);
        }

        static void FlushAwake()
        {
            if (s_defer > 0) return;
            while (s_pendingAwake.Count > 0)
            {
                Component[] pending = s_pendingAwake.ToArray();
                s_pendingAwake.Clear();
                foreach (Component c in pending)
                    if (!c.m_destroyed && !c.gameObject.m_isAsset && c.gameObject.activeInHierarchy) Awake(c);
            }
        }

        internal static void Activated(GameObject go)
        {
            if (go.m_isAsset) return;
            foreach (GameObject g in Walk(go).ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                    if (!mb.m_awoken) Awake(mb);
                    else if (mb.enabled) Invoke(mb, "OnEnable", null);
                }
            }
        }

        static void Awake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_awoken) return;
            mb.m_awoken = true;
            Invoke(mb, "Awake", null);
            if (!mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Invoke(mb, "OnEnable", null);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj.m_pendingDestroy) return;
            obj.m_pendingDestroy = true;
            s_destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                s_roots.Remove(go);
                go.m_destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.m_components.Remove(comp);
            }
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Invoke(mb, "OnDisable", null);
                    Invoke(mb, "OnDestroy", null);
                }
                mb.StopAllCoroutines();
            }
            c.m_destroyed = true;
        }

        internal static void Invoke(Component c, string name, object arg)
        {
            Type type = c.GetType();
            if (!s_methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                        .OrderByDescending(m => m.GetParameters().Length == (arg == null ? 0 : 1))
                        .FirstOrDefault();
                s_methods[(type, name)] = method;
            }
            if (method == null) return;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { arg };
            object result = Guard(() => method.Invoke(c, args));
            if (result is IEnumerator routine && c is MonoBehaviour mb && !mb.m_destroyed) mb.StartCoroutine(routine);
        }

        static object Guard(Func<object> call)
        {
            try { return call(); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return null;
        }

        /// <summary>Like Unity, an exception thrown by a script is logged and the frame goes on.</summary>
        internal static void Report(Exception e)
        {
            Log.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Step(MonoBehaviour mb, Coroutine co)
        {
            co.m_lastFrame = FrameCount;
            co.m_waitUntil = -1f;
            try
            {
                while (co.m_stack.Count > 0 && !co.m_done)
                {
                    IEnumerator top = co.m_stack.Peek();
                    if (!top.MoveNext()) { co.m_stack.Pop(); continue; }
                    object current = top.Current;
                    if (current is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                    // Only a nested IEnumerator and WaitForSeconds are handled, so any other
                    // yielded value, a Coroutine included, just resumes on the next frame, whereas
                    // Unity waits until a yielded Coroutine has finished.
                    if (current is WaitForSeconds wait) co.m_waitUntil = Time.time + wait.m_seconds;
                    return;
                }
            }
            catch (Exception e) { Report(e); }
            co.m_done = true;
            mb.m_coroutines.Remove(co);
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate: the object is null or not a GameObject");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            s_defer++;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { s_defer--; }
            FlushAwake();
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_activeSelf = source.m_activeSelf;
            copy.tag = source.tag;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            ((RectTransform)ct).sizeDelta = ((RectTransform)st).sizeDelta;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(copy);
                copy.m_components.Add(nc);
                map[c] = nc;
                ComponentAdded(nc);
            }
            foreach (Transform child in st.m_children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                RemoveRoot(childCopy);
                childCopy.transform.m_parent = ct;
                ct.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        static readonly Assembly s_engine = typeof(Player).Assembly;

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool serialized = t.Assembly == s_engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (serialized) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is Events.UnityEventBase e) return e.CloneFor(map);
            // A delegate field is set to null on the clone, while Unity, which does not serialize
            // delegates, leaves the value that the clone's own field initializer or constructor
            // gave it.
            if (value is Delegate) return null;
            // A reference to any other class instance is shared between the original and the
            // clone, whereas Unity gives the clone its own deep copy of a serialized class field.
            return value;
        }
    }
}
