// Stand-in for the Unity engine: the player's devices (Input, KeyCode), the display (Screen, Resolution) and PlayerPrefs. Unity itself is not available here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    // The host sets the state; the core calls EndFrame at the end of every frame.
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; } // setter: stand-in's own
        public static Vector2 mouseScrollDelta { get; set; } // setter: stand-in's own

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldLastFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !held.Contains(key) && heldLastFrame.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(MouseKey(button));
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(MouseKey(button));
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(MouseKey(button));
        }

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
                case "Vertical":
                    return Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        public static void SetKey(KeyCode key, bool down) // stand-in's own
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        public static void ResetAll() // stand-in's own
        {
            held.Clear();
            heldLastFrame.Clear();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }

        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
            mouseScrollDelta = Vector2.zero;
        }

        private static KeyCode MouseKey(int button)
        {
            if (button < 0 || button > 2)
            {
                throw new ArgumentException("Invalid mouse button index.");
            }
            return KeyCode.Mouse0 + button;
        }

        private static float Axis(KeyCode plus, KeyCode plusAlt, KeyCode minus, KeyCode minusAlt)
        {
            float value = 0f;
            if (GetKey(plus) || GetKey(plusAlt))
            {
                value += 1f;
            }
            if (GetKey(minus) || GetKey(minusAlt))
            {
                value -= 1f;
            }
            return value;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    // A display with a few fixed modes; the game's window starts fullscreen at the native mode.
    public static class Screen
    {
        private static readonly Resolution[] modes =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
            new Resolution { width = 2560, height = 1440 }
        };

        public static Resolution[] resolutions
        {
            get { return (Resolution[])modes.Clone(); }
        }

        public static Resolution currentResolution
        {
            get { return modes[2]; }
        }

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        public static void Reset() // stand-in's own
        {
            SetResolution(currentResolution.width, currentResolution.height, true);
        }
    }

    // Kept in a plain text file, one "type key value" line per key (tab separated, escaped).
    public static class PlayerPrefs
    {
        private static string path = Path.Combine(Path.GetTempPath(), "zombie-survival-playerprefs.txt");
        private static Dictionary<string, object> values;

        public static string filePath // stand-in's own
        {
            get { return path; }
            set
            {
                path = value;
                values = null;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = Load();
                }
                return values;
            }
        }

        private static Dictionary<string, object> Load()
        {
            var result = new Dictionary<string, object>();
            if (!File.Exists(path))
            {
                return result;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                        {
                            result[key] = i;
                        }
                        break;
                    case "f":
                        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                        {
                            result[key] = f;
                        }
                        break;
                    case "s":
                        result[key] = text;
                        break;
                }
            }
            return result;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    c = n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
