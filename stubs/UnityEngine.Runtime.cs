// Stand-in for the Unity engine: input, time, screen, display, application, player preferences and
// the log, with only the members that the scripts in src/ use. The host sets the input and the sizes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        Backspace = 8,
        Return = 13,
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static Vector3 mouse;
        internal static bool held, heldBefore;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is tracked, so any other button reads false; Unity also reports the
            // right and middle buttons.
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && held && !heldBefore;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        // A finger that began or moved stays down; one that ended is lifted.
        internal static void EndFrame()
        {
            List<Touch> down = new List<Touch>();
            foreach (Touch t in touches)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                    continue;
                Touch s = t;
                s.phase = TouchPhase.Stationary;
                down.Add(s);
            }
            touches = down.ToArray();
            keys.Clear();
            heldBefore = held;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The size changes at once and fullscreen is ignored; Unity applies the switch when
            // the current frame ends.
            Screen.width = width;
            Screen.height = height;
        }

        // The display's native size is the last resolution.
        public static Resolution[] resolutions
        {
            // A single entry; Unity lists every mode the monitor supports.
            get { return new Resolution[] { new Resolution { width = Display.main.systemWidth, height = Display.main.systemHeight } }; }
        }
    }

    public class Display
    {
        public static Display main = new Display();

        public int systemWidth { get; internal set; } = 1920;
        public int systemHeight { get; internal set; } = 1080;
    }

    public enum SystemLanguage
    {
        Basque = 2,
        Catalan = 7,
        English = 10,
        Spanish = 34,
        Unknown = 42
    }

    public static class Application
    {
        internal static string persistent;
        internal static string assets = FindAssets();

        // The Assets folder above the program.
        static string FindAssets()
        {
            DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
            while (d != null && !Directory.Exists(Path.Combine(d.FullName, "Assets")))
                d = d.Parent;
            return d == null ? null : Path.Combine(d.FullName, "Assets");
        }

        public static string persistentDataPath
        {
            get { return persistent; }
        }

        // The Assets that ship with the program.
        public static string dataPath
        {
            get { return assets; }
        }

        public static string streamingAssetsPath
        {
            get { return assets + "/StreamingAssets"; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "es": return SystemLanguage.Spanish;
                    case "ca": return SystemLanguage.Catalan;
                    case "eu": return SystemLanguage.Basque;
                    case "en": return SystemLanguage.English;
                    // Any other language reads Unknown here, where Unity returns that language's
                    // own value.
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        // The host is no phone or tablet.
        public static bool isMobilePlatform
        {
            get { return false; }
        }

        // There is no browser: the address is printed.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            Host.quitRequested = true;
        }
    }

    // Kept in a file in persistentDataPath; a missing key reads 0.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        // Read once for each data folder; the scripts ask for the dpi in their loops.
        static Dictionary<string, string> Read()
        {
            string path = Application.persistentDataPath + "/PlayerPrefs.txt";
            if (path != loadedFrom)
            {
                prefs = new Dictionary<string, string>();
                loadedFrom = path;
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                        prefs[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
            }
            return prefs;
        }

        public static float GetFloat(string key)
        {
            string value;
            return Read().TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0;
        }

        public static void SetFloat(string key, float value)
        {
            Read()[key] = value.ToString("R", CultureInfo.InvariantCulture);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> p in prefs)
                lines.Add(p.Key + "=" + p.Value);
            // The whole file is rewritten on each set; Unity holds changes in memory until
            // PlayerPrefs.Save or a normal quit.
            File.WriteAllLines(loadedFrom, lines);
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
            Console.WriteLine("Warning: " + message);
        }
    }
}
