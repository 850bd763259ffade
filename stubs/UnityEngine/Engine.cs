// Stands in for the Unity engine's frame loop, time, input, settings and log. The host's part (a
// program or a test that builds a scene in code) drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop. Each Step wakes the components whose objects are active for the first time,
    /// starts those not yet started, then runs FixedUpdate, the contacts, Update, the coroutines and,
    /// at the end of the frame, the coroutines waiting for it, in the order in which they began to wait.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int readyFrame;
            public bool endOfFrame;
        }

        internal static readonly List<Component> components = new List<Component>();
        private static readonly List<Routine> waiting = new List<Routine>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private static int frame;
        private static double time;
        private static bool inEndOfFrame;
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Empties the scene, the input and the settings, and keeps saved data in dataPath.</summary>
        public static void Reset(string dataPath)
        {
            components.Clear();
            waiting.Clear();
            contacts.Clear();
            frame = 0;
            time = 0;
            Input.EndFrame(true);
            Application.persistentDataPath = dataPath;
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (double end = time + seconds - 1e-6; time < end;) Step(deltaTime);
        }

        public static void Step(float deltaTime = 0.02f)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Awaken();
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awake && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Broadcast("FixedUpdate");
            Touch();
            Broadcast("Update");
            Resume(false);
            inEndOfFrame = true;
            Resume(true);
            inEndOfFrame = false;
            Input.EndFrame(false);
        }

        /// <summary>Sets serialized fields, private ones too, as a loaded scene would: Set(c, "field", value, …).</summary>
        public static T Set<T>(T component, params object[] namesAndValues) where T : Component
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                Field(component.GetType(), (string)namesAndValues[i]).SetValue(component, namesAndValues[i + 1]);
            }
            return component;
        }

        private static FieldInfo Field(Type type, string name)
        {
            return type.GetField(name, Members) ?? Field(type.BaseType, name);
        }

        /// <summary>Serialized strings and arrays that the scene leaves unset are empty, not null.</summary>
        internal static void Unserialized(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(Members))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null)
                {
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
            }
        }

        internal static void Awaken()
        {
            if (frame == 0) return;
            foreach (Component c in components.ToList())
            {
                if (!c.awake && c.gameObject.activeInHierarchy)
                {
                    c.awake = true;
                    Send(c, "Awake");
                }
            }
        }

        /// <summary>Calls the message method of that name, public or private, if the object is active.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!c || !c.gameObject.activeInHierarchy) return;
            MethodInfo m = c.GetType().GetMethod(message, Members);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (b.enabled && b.started) Send(b, message);
            }
        }

        private static void SendAll(GameObject g, string message, params object[] args)
        {
            foreach (Component c in g.components.ToList()) Send(c, message, args);
        }

        /// <summary>Two colliders that begin or stop overlapping: trigger messages if either is a trigger, else a collision.</summary>
        private static void Touch()
        {
            Collider2D[] live = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Length; i++)
            {
                for (int j = i + 1; j < live.Length; j++)
                {
                    if (live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j])) now.Add((live[i], live[j]));
                }
            }
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p))) Contact(a, b, "Enter");
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p))) Contact(a, b, "Exit");
            contacts = now;
        }

        private static void Contact(Collider2D a, Collider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                SendAll(a.gameObject, "OnTrigger" + phase + "2D", b);
                SendAll(b.gameObject, "OnTrigger" + phase + "2D", a);
            }
            else if (phase == "Enter")
            {
                Vector2 va = a.GetComponent<Rigidbody2D>()?.velocity ?? Vector2.zero, vb = b.GetComponent<Rigidbody2D>()?.velocity ?? Vector2.zero;
                SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { relativeVelocity = vb - va });
                SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { relativeVelocity = va - vb });
            }
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (Routine r in waiting.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) waiting.Remove(r);
                else if (r.endOfFrame == endOfFrame && r.readyFrame <= frame && r.resumeAt <= time + 1e-6)
                {
                    waiting.Remove(r);
                    Advance(r);
                }
            }
        }

        /// <summary>Runs the coroutine to its next yield and queues it for what it waits for.</summary>
        internal static void Advance(Routine r)
        {
            if (!r.owner || !r.owner.gameObject.activeInHierarchy || !r.body.MoveNext()) return;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.readyFrame = r.endOfFrame && !inEndOfFrame ? frame : frame + 1;
            r.resumeAt = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
            waiting.Add(r);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Nothing scales time here, so real seconds are the frame loop's seconds.</summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds) { }
    }

    public class WaitForEndOfFrame { }

    /// <summary>Stands in for the keyboard and gamepad: the host's part presses and releases buttons by name.</summary>
    public static class Input
    {
        private static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        public static bool GetButton(string button) => held.Contains(button);
        public static bool GetButtonDown(string button) => down.Contains(button);
        public static bool GetButtonUp(string button) => up.Contains(button);

        public static void Press(string button)
        {
            held.Add(button);
            down.Add(button);
        }

        public static void Release(string button)
        {
            held.Remove(button);
            up.Add(button);
        }

        internal static void EndFrame(bool releaseAll)
        {
            down.Clear();
            up.Clear();
            if (releaseAll) held.Clear();
        }
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");

        /// <summary>The folder for saved data; it exists once asked for.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            internal set
            {
                dataPath = value;
                PlayerPrefs.values = null;
            }
        }

        public static void Quit()
        {
            foreach (Component c in Engine.components.ToList()) Engine.Send(c, "OnApplicationQuit");
        }
    }

    /// <summary>Settings, kept in the file "prefs" in persistentDataPath by Save, so that they outlive a run.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, float> values;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "prefs");

        private static Dictionary<string, float> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static float GetFloat(string key) => Values.TryGetValue(key, out float v) ? v : 0;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        /// <summary>Nothing is drawn here.</summary>
        public static void DrawRay(Vector3 start, Vector3 direction, Color color, float duration) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }
}
