// Stand-in for the Unity engine: the frame loop, the messages sent by name, coroutines and Invoke,
// the clock, Resources, PlayerPrefs and the console. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: Step runs one frame, Unload ends the scene.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        /// <summary>
        /// A coroutine (body) or an Invoke (method), due at a time and after a frame.
        /// </summary>
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string method;
            public float at;
            public int frame;
        }

        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> pending;
            while ((pending = behaviours.FindAll(b => !b.started && Running(b))).Count > 0)
                foreach (MonoBehaviour b in pending)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // One FixedUpdate and one physics step run per frame, whatever deltaTime is, unlike
            // Unity, which runs FixedUpdate at its fixed timestep, zero or several times per
            // frame.
            SendAll("FixedUpdate");
            Physics2D.Simulate(deltaTime);
            SendAll("Update");
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && r.frame < frame && r.at <= Time.time)
                    Resume(r);
            SendAll("LateUpdate");
        }

        public static void Unload()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            Physics2D.contacts.Clear();
            Resources.assets.Clear();
            Time.time = Time.deltaTime = 0;
        }

        internal static IEnumerable<T> Active<T>()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();
        }

        static bool Running(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Running(b))
                    Send(b, message);
        }

        /// <summary>
        /// Calls the method of that name, public or private, declared on the class or a base class.
        /// </summary>
        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, message)] = m;
            }
            try
            {
                m?.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            routines.Add(new Routine { owner = owner, method = method, at = Time.time + time, frame = frame });
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == owner && r.body != null);
        }

        static void Resume(Routine r)
        {
            if (r.body == null || !r.body.MoveNext())
            {
                routines.Remove(r);
                if (r.body == null)
                    Send(r.owner, r.method);
                return;
            }
            r.at = Time.time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            r.frame = frame;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>
    /// The assets the host registered by path, as the engine loads them from a Resources folder.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Add(string path, Object asset) { assets[path] = asset; }

        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    /// <summary>
    /// Kept in a file in the working directory, so the values outlive the process.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values go to a JSON file in the working directory and each Set writes it at once, unlike
        /// Unity, which keeps them in a platform store and writes them on Save or quit.
        /// </summary>
        const string FilePath = "PlayerPrefs.json";

        static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> all = Read();
            all[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
        }

        public static int GetInt(string key, int defaultValue)
        {
            // Ints are stored as strings, so GetInt also reads a numeric value written by
            // SetString, unlike Unity, which stores each type apart.
            return int.TryParse(GetString(key, null), out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
    }
}
