// The host's side of the Unity engine stand-in: what Unity itself does around the scripts. It keeps
// the objects, loads scenes through one builder per build index, sends the scripts' messages, runs
// frames on game time and takes the player's keys and touches. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 30;
        /// <summary>One builder per scene build index; it makes the scene's objects with their values.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        /// <summary>The project's layer table, for LayerMask.NameToLayer.</summary>
        public static readonly Dictionary<string, int> Layers = new Dictionary<string, int>();
        public static bool Quit { get; internal set; }
        /// <summary>Every object of the loaded scenes, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => all;
        public static IEnumerable<string> Prefs => PlayerPrefs.values.OrderBy(kv => kv.Key).Select(kv => kv.Key + " = " + kv.Value);

        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static int activeScene;
        internal static int? pendingScene;
        static bool loading;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Timer
        {
            public MonoBehaviour owner;
            public float due;
            public Action action;
            public bool coroutine;
        }

        /// <summary>Starts afresh: no objects, time 0, prefs from the named file or none.</summary>
        public static void Reset(string prefsFile = null)
        {
            foreach (GameObject go in all.ToList()) Kill(go);
            timers.Clear();
            PlayerPrefs.values.Clear();
            PlayerPrefs.file = null;
            if (prefsFile != null) PlayerPrefs.Load(prefsFile);
            Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0;
            Time.timeScale = 1;
            Input.down.Clear();
            Input.touches = new Touch[0];
            pendingScene = null;
            Quit = false;
            Social.localUser = new SocialPlatforms.LocalUser();
            Social.boards.Clear();
            LocalNotification.Pending.Clear();
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
        }

        /// <summary>Unloads every object not kept, builds the scene, then wakes its active objects.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in all.Where(g => g.transform.parent is null && !g.kept).ToList()) Kill(go);
            Time.timeSinceLevelLoad = 0;
            activeScene = index;
            int before = all.Count;
            loading = true;
            try { Scenes[index](); }
            finally { loading = false; }
            foreach (GameObject go in all.Skip(before).Where(g => g.transform.parent is null).ToList()) Enable(go);
        }

        /// <summary>Keeps an object out of the scene as a prefab: it gets no messages and is only copied.</summary>
        public static void Prefab(GameObject go)
        {
            foreach (GameObject g in Tree(go)) all.Remove(g);
        }

        /// <summary>One frame: Start where due, every Update, then invokes and coroutines that are due.</summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            List<MonoBehaviour> scripts = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in scripts.Where(b => !b.started).ToList())
            {
                if (!Runs(b)) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in scripts.Where(b => b.started)) if (Runs(b)) Send(b, "Update");
            foreach (Timer t in timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
            {
                if (!timers.Remove(t) || t.owner is object && (t.owner.destroyed || t.coroutine && !t.owner.gameObject.activeInHierarchy)) continue;
                t.action();
            }
            Input.down.Clear();
            if (pendingScene is int n)
            {
                pendingScene = null;
                LoadScene(n);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        /// <summary>The key reads as pressed down during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.down.Add(key);

        public static void SetTouches(params Vector2[] positions) =>
            Input.touches = positions.Select((p, i) => new Touch { fingerId = i, position = p }).ToArray();

        /// <summary>Only the finger of that id on the screen, the others lifted.</summary>
        public static void SetTouch(int fingerId, Vector2 position) =>
            Input.touches = new[] { new Touch { fingerId = fingerId, position = position } };

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static IEnumerable<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        /// <summary>Awake, then OnEnable, for each script of the object and its children now active.</summary>
        internal static void Enable(GameObject go)
        {
            if (loading || !go.activeInHierarchy || !all.Contains(go)) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (Runs(b) && !b.onEnabled)
                {
                    b.onEnabled = true;
                    Send(b, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToList()) Enable(child.gameObject);
        }

        internal static void Disable(GameObject go)
        {
            foreach (MonoBehaviour b in Tree(go).SelectMany(g => g.components.OfType<MonoBehaviour>())) b.onEnabled = false;
        }

        internal static void Kill(GameObject go)
        {
            go.transform.parent?.children.Remove(go.transform);
            foreach (GameObject g in Tree(go).ToList())
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                all.Remove(g);
            }
            timers.RemoveAll(t => t.owner is object && t.owner.destroyed);
        }

        /// <summary>A copy of the object and its children; references inside the copied tree point into the copy.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, map);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)c.Copy();
                if (cc is MonoBehaviour b) b.awoken = b.started = b.onEnabled = false;
                map[c] = copy.Attach(cc);
            }
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal static void Schedule(MonoBehaviour owner, float delay, Action action, bool coroutine = false) =>
            timers.Add(new Timer { owner = owner, due = Time.time + delay, action = action, coroutine = coroutine });

        /// <summary>Runs a coroutine to its next yield: WaitForSeconds waits on game time, anything else a frame.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            Schedule(owner, Math.Max(wait, FrameTime / 2), () => Resume(owner, routine), true);
        }

        /// <summary>Calls a script's message by name, private ones too; a script without it is skipped.</summary>
        public static void Send(MonoBehaviour b, string methodName)
        {
            if (b.destroyed) return;
            var key = (b.GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { m?.Invoke(b, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
