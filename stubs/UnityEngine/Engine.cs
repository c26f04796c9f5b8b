// Stand-in for the Unity engine's player loop: the settings the stand-ins read, the scene registry
// that host/ fills, and the frame (Start, Update, coroutines, deferred Destroy and scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Application.persistentDataPath (OPTIKUS_DATA_PATH).</summary>
        public static string PersistentDataPath = Env("OPTIKUS_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "persistent");
        /// <summary>Application.platform (OPTIKUS_PLATFORM: Android, else the Linux player).</summary>
        public static RuntimePlatform Platform = Env("OPTIKUS_PLATFORM") == "Android" ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        /// <summary>Base URL of this machine's service server (OPTIKUS_SERVER_URL); null means no internet.</summary>
        public static string ServerUrl = Env("OPTIKUS_SERVER_URL");
        /// <summary>The image file whose pixels the camera gives (OPTIKUS_CAMERA_IMAGE).</summary>
        public static string CameraImage = Env("OPTIKUS_CAMERA_IMAGE");
        /// <summary>
        /// Every frame advances Time.time by this fixed step, whatever the wall-clock time, unlike
        /// Unity's measured deltaTime.
        /// </summary>
        public static float FrameTime = 1f / 30f;
        public static bool QuitRequested;
        public static readonly List<string> OpenedUrls = new List<string>();

        public static string SceneName { get; private set; }
        public static int SceneIndex { get; private set; }
        public static IEnumerable<GameObject> Objects { get { return objects; } }
        static bool Busy { get { return pendingScene != null || keys.Count > 0 || coroutines.Any(c => !c.done); } }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        /// <summary>Keys held down, with the frames each stays down; keysDown holds those pressed this frame.</summary>
        internal static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool building;
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static string pendingScene;

        static string Env(string name)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? null : v;
        }

        /// <summary>Adds a scene to the build list; the first one registered is index 0.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static void LoadScene(string name) { pendingScene = name; }
        internal static void LoadScene(int index) { pendingScene = scenes[index].Key; }

        /// <summary>Unloads the current scene and builds the named one now.</summary>
        public static void OpenScene(string name)
        {
            pendingScene = null;
            // Unloading calls only OnDisable, whereas Unity also calls OnDestroy on the scene's
            // behaviours.
            foreach (GameObject g in objects.Where(o => o.activeInHierarchy).ToList())
                foreach (Component c in g.components) Deactivate(c);
            objects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            // Scene names match without regard to case; the registered name is the scene's name.
            SceneIndex = scenes.FindIndex(s => string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase));
            SceneName = SceneIndex < 0 ? name : scenes[SceneIndex].Key;
            // An unknown scene leaves an empty scene after the old one is unloaded, whereas Unity
            // refuses the load and keeps the current scene.
            if (SceneIndex < 0)
            {
                Debug.Log("Scene '" + name + "' has no builder; an empty scene is loaded.");
                return;
            }
            building = true;
            try { scenes[SceneIndex].Value(); }
            finally { building = false; }
            foreach (GameObject g in objects.ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Activate(c);
        }

        /// <summary>Presses a key and holds it down for that many frames.</summary>
        public static void PressKey(KeyCode key, int frames = 1)
        {
            keys[key] = frames;
            keysDown.Add(key);
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            List<MonoBehaviour> live = Behaviours().ToList();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && Live(b)) { b.started = true; b.Call("Start"); }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.started && Live(b)) b.Call("Update");
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.done && co.frame < Time.frameCount && Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            keysDown.Clear();
            foreach (KeyCode k in keys.Keys.ToList())
                if (--keys[k] <= 0) keys.Remove(k);
            if (pendingScene != null) OpenScene(pendingScene);
        }

        /// <summary>Runs frames until no coroutine, scene load or held key is pending, and one frame
        /// more, so that what the last step made gets its Update (at least min, at most max); a request
        /// under way holds the frames, as its wait on the network would.</summary>
        public static void Settle(int min = 2, int max = 300)
        {
            DateTime limit = DateTime.Now.AddSeconds(30);
            bool wasBusy = false;
            for (int i = 0; i < max && !QuitRequested; i++)
            {
                bool busy = Busy;
                if (i >= min && !busy && !wasBusy) break;
                wasBusy = busy;
                while (DateTime.Now < limit && coroutines.Any(c => !c.done && c.waitingFor is WWW && !((WWW)c.waitingFor).isDone))
                    System.Threading.Thread.Sleep(5);
                Frame();
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());
        }

        static bool Live(MonoBehaviour b)
        {
            return b.enabled && b.gameObject.activeInHierarchy;
        }

        class Deadline { public float time; }

        static bool Ready(Coroutine co)
        {
            object w = co.waitingFor;
            if (w is Deadline) return Time.time >= ((Deadline)w).time - 1e-4f;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }

        internal static void Step(Coroutine co)
        {
            co.frame = Time.frameCount;
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                try
                {
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                }
                catch (Exception e)
                {
                    Debug.Log("Coroutine: " + e);
                    break;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                WaitForSeconds wait = y as WaitForSeconds;
                co.waitingFor = wait != null ? new Deadline { time = Time.time + wait.seconds } : y;
                return;
            }
            co.done = true;
        }

        internal static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            // A disabled behaviour gets no Awake here, whereas Unity calls Awake on each script of
            // an active object, enabled or not.
            if (mb == null || !mb.enabled) return;
            if (!mb.awoken) { mb.awoken = true; mb.Call("Awake"); }
            if (!mb.enabledNow) { mb.enabledNow = true; mb.Call("OnEnable"); }
        }

        internal static void Deactivate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !mb.enabledNow) return;
            mb.enabledNow = false;
            foreach (Coroutine co in coroutines.Where(x => x.owner == mb)) co.done = true;
            mb.Call("OnDisable");
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform t in root.transform.children.ToList())
                foreach (GameObject g in Hierarchy(t.gameObject)) yield return g;
        }

        /// <summary>
        /// Destroyed behaviours get OnDisable but never OnDestroy, which Unity calls.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            GameObject root = obj as GameObject ?? (obj as Component)?.gameObject;
            if (root == null || root.destroyed) return;
            foreach (GameObject g in Hierarchy(root).ToList())
            {
                if (g.activeInHierarchy)
                    foreach (Component c in g.components) Deactivate(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            root.transform.parent = null;
        }

        /// <summary>
        /// Clones a hierarchy: each component is made anew (its field initialisers run), its public
        /// fields are copied, and references into the original hierarchy point at the clone's parts.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> all = Hierarchy(source).ToList();
            building = true;
            try
            {
                foreach (GameObject g in all)
                {
                    GameObject copy = new GameObject(g == source ? g.name + "(Clone)" : g.name);
                    copy.SetActiveState(g.activeSelf);
                    map[g] = copy;
                    map[g.transform] = copy.transform;
                    if (g != source) copy.transform.parent = (Transform)map[g.transform.parent];
                    foreach (Component c in g.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
                }
                foreach (GameObject g in all)
                    foreach (Component c in g.components) CopyFields(c, (Component)map[c], map);
            }
            finally { building = false; }
            GameObject clone = (GameObject)map[source];
            if (clone.activeInHierarchy)
                foreach (GameObject g in Hierarchy(clone).ToList())
                    foreach (Component c in g.components.ToList()) Activate(c);
            return clone;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    Object o = v as Object;
                    // Each public field is copied as it is, so lists, arrays and other reference
                    // values are shared by the original and the clone, whereas Unity's Instantiate
                    // gives the clone its own copies of serialized ones; private [SerializeField]
                    // fields are not copied, unlike in Unity.
                    if (o != null && map.ContainsKey(o)) v = map[o];
                    f.SetValue(to, v);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static int frameCount;
    }
}
