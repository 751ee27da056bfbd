// Stand-in for the Unity engine (not to be had here): the frame loop that the host drives, and the
// engine's time, application, screen, input, log, saved values, screenshots and scenes.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Host side: boots a scene and runs frames of 0.02 s.
    /// </summary>
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string name;
            public float due;
            public IEnumerator routine;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Boot(string scene)
        {
            Application.quit = false;
            frame = 0;
            SceneManager.LoadScene(scene);
            SceneManager.LoadPending();
        }

        /// <summary>
        /// Runs one frame; false once the app has quit.
        /// </summary>
        public static bool Step()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Active<MonoBehaviour>().FindAll(b => b.awoken && !b.started)).Count > 0)
            {
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            // Each frame runs exactly one FixedUpdate and one physics step, each of a fixed 0.02
            // s. Unity runs FixedUpdate zero or more times a frame on its own fixed step, and its
            // deltaTime varies.
            Send("FixedUpdate");
            Physics2D.Simulate(Time.deltaTime);
            Send("Update");
            foreach (Timer timer in timers.Where(t => t.due <= Time.time + 0.001f).ToList())
            {
                // A timer or coroutine runs while its owner's object is still in the scene, even
                // if deactivated; Unity stops an object's coroutines when it is deactivated.
                if (timers.Remove(timer) && Live(timer.owner.gameObject))
                {
                    if (timer.routine == null)
                    {
                        Call(timer.owner, timer.name);
                    }
                    else
                    {
                        Resume(timer);
                    }
                }
            }
            frame++;
            // No OnDestroy is sent here, unlike Unity.
            foreach (Object obj in destroyed)
            {
                if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                }
                else
                {
                    ((GameObject)obj).transform.Detach();
                }
            }
            destroyed.Clear();
            Input.EndFrame();
            SceneManager.LoadPending();
            return !Application.quit;
        }

        public static bool Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            {
                if (!Step())
                {
                    return false;
                }
            }
            return !Application.quit;
        }

        /// <summary>
        /// The app goes to the background (true) or comes back (false).
        /// </summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                Call(behaviour, "OnApplicationPause", paused);
            }
        }

        /// <summary>
        /// Components of type T on the live, active objects, in hierarchy order.
        /// </summary>
        public static List<T> Active<T>()
        {
            var list = new List<T>();
            foreach (GameObject root in roots)
            {
                Collect(root, list);
            }
            return list;
        }

        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeSelf)
            {
                return;
            }
            foreach (Component component in go.components)
            {
                if (component is T found)
                {
                    list.Add(found);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, list);
            }
        }

        static bool Live(GameObject go)
        {
            while (go.transform.parent != null)
            {
                go = go.transform.parent.gameObject;
            }
            return roots.Contains(go);
        }

        /// <summary>
        /// Awake for the behaviours of a live, active object and its children (all when null) that
        /// have not had it.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            if (go == null)
            {
                list = Active<MonoBehaviour>();
            }
            else if (go.activeInHierarchy && Live(go))
            {
                Collect(go, list);
            }
            foreach (MonoBehaviour behaviour in list.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, message);
                }
            }
        }

        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (Component component in go.components.ToList())
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Call(behaviour, message, arg);
                }
            }
        }

        /// <summary>
        /// Calls a method by name, private ones too; an exception is logged and play goes on.
        /// </summary>
        internal static object Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                return method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }

        internal static void Resume(Timer timer)
        {
            if (timer.routine.MoveNext())
            {
                timer.due = Time.time + ((timer.routine.Current as WaitForSeconds)?.seconds ?? Time.deltaTime);
                timers.Add(timer);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return 0.02f; }
        }

        public static float time
        {
            get { return Engine.frame * deltaTime; }
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// The build's bundle identifier, set by the host like the engine's player settings.
        /// </summary>
        public static string identifier;
        internal static bool quit;

        public static void Quit()
        {
            // Unity ends the player. Here the flag only makes Step and Run return false, and the
            // current frame still finishes.
            quit = true;
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only B exists here, whereas Unity's KeyCode names every key; parsing any other name
        /// throws.
        /// </summary>
        B
    }

    /// <summary>
    /// The host sets the finger and keys for the next frame.
    /// </summary>
    public static class Input
    {
        public static bool mouseHeld;
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool heldBefore;

        public static bool GetMouseButtonDown(int button)
        {
            // The button number is ignored, so every button reads as the one finger; Unity tells
            // buttons 0, 1 and 2 apart.
            return mouseHeld && !heldBefore;
        }

        public static bool GetMouseButton(int button)
        {
            return mouseHeld;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        internal static void EndFrame()
        {
            heldBefore = mouseHeld;
            keysDown.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Saved values, kept as key=value lines in the file at path.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values()
        {
            if (loadedFrom != path)
            {
                loadedFrom = path;
                values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
            }
            return values;
        }

        static string Get(string key)
        {
            return Values().TryGetValue(key, out string value) ? value : null;
        }

        static void Set(string key, object value)
        {
            Values()[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            // The whole file is rewritten on every set; Unity keeps values in memory until
            // PlayerPrefs.Save or a clean quit.
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value = Get(key);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string value = Get(key);
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// There is no renderer: writes a blank PNG of the screen's size.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + 3 * Screen.width];
                for (int y = 0; y < Screen.height; y++)
                {
                    zlib.Write(row);
                }
            }
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, Screen.width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), Screen.height);
            header[8] = 8;
            header[9] = 2;
            using (FileStream file = File.Create(filename))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                WriteChunk(file, "IHDR", header);
                WriteChunk(file, "IDAT", pixels.ToArray());
                WriteChunk(file, "IEND", new byte[0]);
            }
        }

        static void WriteChunk(Stream file, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            file.Write(number);
            file.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, Crc32.HashToUInt32(body));
            file.Write(number);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        /// <summary>
        /// Host side: the code that builds a scene's objects, as the engine would load them.
        /// </summary>
        public static void Register(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        /// <summary>
        /// At the end of the frame the live objects go and the scene is built afresh.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            Action build = scenes[pending];
            pending = null;
            Engine.roots.Clear();
            Engine.timers.Clear();
            Engine.destroyed.Clear();
            Physics2D.contacts.Clear();
            build();
            Engine.Wake(null);
        }
    }
}
