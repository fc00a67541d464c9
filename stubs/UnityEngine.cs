// Stand-in for the Unity engine (UnityEngine): objects, components and their messages, time, input,
// prefs and the other engine members that src/ calls. Not the engine: a plain host (see Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        /// <summary>A component's name is its object's.</summary>
        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set => objectName = value;
        }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        internal Object Copy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject original works here: a component original fails this cast, where
            // Unity copies the component's whole object and returns the copy's matching component.
            GameObject copy = Host.Clone((GameObject)(Object)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Enable(copy);
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Destruction here takes effect at once and sends no OnDisable or OnDestroy; Unity
            // delays it until after the current frame's Update loop and sends both.
            if (t > 0)
            {
                Host.Schedule(null, t, () => Destroy(obj));
            }
            else if (obj is GameObject go)
            {
                Host.Kill(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, kept;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Host.all.Add(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Host.Enable(this);
            // Deactivation sends no OnDisable here, unlike Unity; it only clears the flag so that
            // OnEnable is sent again on the next activation.
            if (was && !activeInHierarchy) Host.Disable(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component c = Attach((Component)Activator.CreateInstance(componentType));
            if (activeInHierarchy) Host.Enable(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Calls the named method on every script of this object, as an animation event does.</summary>
        public void SendMessage(string methodName)
        {
            // A name that no script defines is skipped silently here, where Unity's default
            // receiver option logs an error.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Host.Send(b, methodName);
        }

        /// <summary>An active object by name, or by a "Parent/Child" path.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            return Host.all.FirstOrDefault(g => g.activeInHierarchy && PathEnds(g.transform, parts, parts.Length - 1));
        }

        static bool PathEnds(Transform t, string[] parts, int i) =>
            !(t is null) && t.gameObject.name == parts[i] && (i == 0 || PathEnds(t.parent, parts, i - 1));

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it sends no OnEnable or OnDisable, unlike Unity's property,
        /// so a script switched off and on again runs Update again but gets no OnEnable.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public void Invoke(string methodName, float time) => Host.Schedule(this, time, () => Host.Send(this, methodName));

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.Schedule(this, time, () =>
        {
            InvokeRepeating(methodName, repeatRate, repeatRate);
            Host.Send(this, methodName);
        });

        public void CancelInvoke() => Host.timers.RemoveAll(t => t.owner == this && !t.coroutine);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Host.Resume(this, routine);
            return new Coroutine();
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Transform root => parent is null ? this : parent.root;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { None, Escape, F, Q, Z }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
    }

    /// <summary>Kept in memory, and in a file once the host names one.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value));
        }

        internal static void Load(string path)
        {
            file = path;
            if (!File.Exists(path)) return;
            foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                values[f[0]] = f[1] == "i" ? int.Parse(f[2]) : (object)f[2];
        }
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);

        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Host.Quit = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, new object[0]);

        /// <summary>The device's Java bridge: "android_id" is this machine's id, any object a new handle.</summary>
        T Answer<T>(string member, object[] args)
        {
            // No Java runs here: a non-string result is a new handle named after the member, and a
            // string result is the machine id when an argument is android_id, else empty.
            if (typeof(T) != typeof(string)) return (T)(object)new AndroidJavaObject(className + "." + member);
            string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
            return (T)(object)(args.Contains("android_id") ? id : string.Empty);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color red => new Color(1, 0, 0, 1);
    }

    public static class Debug
    {
        /// <summary>
        /// Draws nothing in this stub; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AudioClip : Object { }

    public class Animation : Behaviour
    {
        /// <summary>The name of the clip last played.</summary>
        public string playing;
        public void Play(string animation) => playing = animation;
    }

    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        /// <summary>
        /// Plays nothing in this stub.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int cullingMask = -1;

        public static Camera main => Host.all.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => !(c is null) && c.enabled);
    }
}
