// Stand-in for the Unity engine: the player's devices (Input, KeyCode), the display (Screen, Resolution) and PlayerPrefs. Unity itself is not available here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323, Mouse1, Mouse2
    }

    // The host sets the state; the engine calls EndFrame at the end of every frame.
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; } // setter: stand-in's own
        public static Vector2 mouseScrollDelta { get; set; } // setter: stand-in's own

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldLastFrame.Contains(key);

        public static bool GetMouseButton(int button) => GetKey(MouseKey(button));

        public static bool GetMouseButtonDown(int button) => GetKeyDown(MouseKey(button));

        // "Horizontal" is D minus A, "Vertical" is W minus S.
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.D, KeyCode.A),
            "Vertical" => Axis(KeyCode.W, KeyCode.S),
            _ => throw new ArgumentException("Input Axis " + axisName + " is not setup.")
        };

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

        private static KeyCode MouseKey(int button) =>
            button < 0 || button > 2 ? throw new ArgumentException("Invalid mouse button index.") : KeyCode.Mouse0 + button;

        /// <summary>
        /// Gives only -1, 0 or 1 with no smoothing, from the letter keys alone; Unity's default
        /// axes ease toward the target value and also read the arrow keys.
        /// </summary>
        private static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1f : 0f) - (GetKey(minus) ? 1f : 0f);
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

        public static Resolution[] resolutions => (Resolution[])modes.Clone();

        public static Resolution currentResolution => modes[2];

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size shows in width and height at once here; Unity applies a resolution
            // switch only when the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        public static void Reset() => SetResolution(currentResolution.width, currentResolution.height, true); // stand-in's own
    }

    // Kept in a plain text file, one "key=value" line per key.
    public static class PlayerPrefs
    {
        private static string path = Path.Combine(Path.GetTempPath(), "zombie-survival-playerprefs.txt");
        private static Dictionary<string, int> values;

        public static string filePath // stand-in's own
        {
            set
            {
                path = value;
                values = null;
            }
        }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                    {
                        string[] kv = line.Split('=', 2);
                        if (kv.Length == 2 && int.TryParse(kv[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                        {
                            values[kv[0]] = value;
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every SetInt rewrites the whole file at once here; Unity writes PlayerPrefs to disk
            // only on PlayerPrefs.Save or when the application quits.
            File.WriteAllLines(path, Values.Select(kv => kv.Key + "=" + kv.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
