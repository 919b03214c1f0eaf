/*
 * Replays a scripted session with no window. It registers the scenes, loads scene 0 and reads
 * commands from standard input one line at a time. Execute turns each line into simulated keys,
 * mouse or UI events and engine frames, and returns any text the command prints. Most input
 * commands step at least one frame so scripts see the change; hold, release and mouse only set
 * input state. Show and Tree print the current scene as text: Show walks the UI through the
 * recursive ShowUi, which drops empty leaves, and Tree walks transforms through TreeLine, down to
 * a depth.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The start: loads the two scenes, runs the engine loop and plays the commands read from standard input.
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Load(0);
        string line;
        // The loop ends when the engine sets quit, when input runs out, or when Execute returns
        // null for the quit command.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string output = Execute(line);
            if (output == null)
            {
                break;
            }
            Console.Write(output);
        }
    }

    // Plays one command line; returns what it prints, or null for quit.
    public static string Execute(string line)
    {
        // Everything after the first '#' is a comment, and repeated spaces collapse, so "key
        // Space # jump" gives ["key", "Space"]; a blank or comment-only line prints nothing.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Numbers are parsed with the invariant culture, so "0.5" reads the same on
                    // any locale.
                    Engine.Run(Number(words[1]));
                    return "";
                case "key":
                    Press(Key(words[1]));
                    return "";
                case "hold":
                case "release":
                    // The key stays down across frames until a matching release, unlike key, which
                    // lets go after one frame.
                    Input.SetKey(Key(words[1]), words[0] == "hold");
                    return "";
                case "mouse":
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
                    return "";
                case "click":
                    Press(KeyCode.Mouse0);
                    return "";
                case "scroll":
                    Input.mouseScrollDelta = new Vector2(0f, Number(words[1]));
                    Engine.Step();
                    return "";
                case "press":
                    // A failed press is only reported on standard error; the frame is still
                    // stepped so the script's timing stays the same.
                    if (!EventSystem.Click(Find(words[1])))
                    {
                        Console.Error.WriteLine($"nothing to press: {words[1]}");
                    }
                    Engine.Step();
                    return "";
                case "drag":
                    // With four or more words this drags a named object by an offset ("drag Slot
                    // 10 -20"); otherwise it drags one named object onto another ("drag SlotA
                    // SlotB").
                    bool dragged = words.Length > 3
                        ? EventSystem.Drag(Find(words[1]), new Vector2(Number(words[2]), Number(words[3])))
                        : EventSystem.Drag(Find(words[1]), Find(words[2]));
                    if (!dragged)
                    {
                        Console.Error.WriteLine($"nothing to drag: {string.Join(" ", words.Skip(1))}");
                    }
                    Engine.Step();
                    return "";
                case "show":
                    return Show();
                case "tree":
                    // Without an argument only the root objects are printed, since depth 1 stops
                    // TreeLine before any children.
                    return Tree(words.Length > 1 ? int.Parse(words[1]) : 1);
                case "scene":
                    Load(int.Parse(words[1]));
                    return "";
                case "quit":
                    return null;
            }
            // Unknown commands fall through the switch and return "", so the session goes on.
            Console.Error.WriteLine($"unknown command: {line}");
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.Error.WriteLine($"cannot read: {line}");
        }
        return "";
    }

    // Holds the key for one frame, then lets go for one.
    private static void Press(KeyCode key)
    {
        // Two frames: scripts see the key held in the first and released in the second.
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    // Loads a scene and runs its first frame, the one the player first sees.
    public static void Load(int scene)
    {
        Engine.LoadScene(scene);
        Engine.Step();
    }

    public static GameObject Find(string name)
    {
        // Among objects that share the name, an active one is preferred; OrderBy is stable, so
        // ties keep scene order. A null result reaches the caller after it is reported.
        GameObject found = Engine.SceneObjects.Where(go => go.name == name).OrderBy(go => go.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (!found)
        {
            Console.Error.WriteLine($"no object named {name}");
        }
        return found;
    }

    // The active UI: each text, icon and toggle, indented by hierarchy.
    public static string Show()
    {
        var text = new StringBuilder($"Screen {Screen.width}x{Screen.height}{(Screen.fullScreen ? " fullscreen" : "")}\n");
        // Only UI roots start a walk: active objects with a RectTransform whose parent has none.
        // This prints each canvas tree once, from its top.
        foreach (GameObject go in Engine.SceneObjects.Where(go => go.activeInHierarchy && go.transform is RectTransform && !(go.transform.parent is RectTransform)).ToList())
        {
            ShowUi(go.transform, 0, text);
        }
        return text.ToString();
    }

    // Prints `ui` and what it shows; an empty leaf prints nothing.
    private static bool ShowUi(Transform ui, int depth, StringBuilder text)
    {
        // An object that is itself inactive hides its whole subtree and counts as showing nothing
        // for its parent.
        if (!ui.gameObject.activeSelf)
        {
            return false;
        }
        var line = new StringBuilder();
        // Only enabled components print. A pure red image prints "(colour 1,0,0)", because the
        // format drops trailing zeros; white images print no colour.
        foreach (Behaviour component in ui.gameObject.GetComponents<Behaviour>().Where(c => c.enabled))
        {
            switch (component)
            {
                case Text t when t.text != "":
                    line.Append($" \"{t.text}\"");
                    break;
                case TextMeshProUGUI t when t.text != "":
                    line.Append($" \"{t.text}\"");
                    break;
                case Image image:
                    line.Append(image.sprite ? $" [{image.sprite.name}]" : "");
                    line.Append(image.color != Color.white ? FormattableString.Invariant($" (colour {image.color.r:0.##},{image.color.g:0.##},{image.color.b:0.##})") : "");
                    break;
                case Toggle toggle:
                    line.Append(toggle.isOn ? " [x]" : " [ ]");
                    break;
            }
        }
        // A scale other than one is printed as its x, so a bar scaled to 0.5 on x prints "(width
        // 0.5)".
        if (ui.localScale != Vector3.one)
        {
            line.Append(FormattableString.Invariant($" (width {ui.localScale.x:0.##})"));
        }
        // The object's line is written before its children are known, and this position lets it be
        // cut off again afterwards.
        int start = text.Length;
        text.Append(' ', depth * 2).Append(ui.name).Append(line).Append('\n');
        bool shown = line.Length > 0;
        foreach (Transform child in ui)
        {
            shown |= ShowUi(child, depth + 1, text);
        }
        // Only a leaf that shows nothing is removed; a parent stays even when every child was
        // pruned, and it still reports true.
        if (!shown && ui.childCount == 0)
        {
            text.Length = start;
        }
        return shown || ui.childCount > 0;
    }

    // The scene hierarchy with positions and child counts, down to `depth`.
    public static string Tree(int depth)
    {
        var text = new StringBuilder();
        // Roots are objects with no parent. ToList takes a snapshot before the walk.
        foreach (GameObject go in Engine.SceneObjects.Where(go => go.transform.parent == null).ToList())
        {
            TreeLine(go.transform, 0, depth, text);
        }
        return text.ToString();
    }

    private static void TreeLine(Transform t, int level, int depth, StringBuilder text)
    {
        // Each line gives the world position to one decimal, the child count in brackets, the
        // particle emission rate or "off", and "(inactive)" for objects switched off themselves.
        Vector3 p = t.position;
        text.Append(' ', level * 2).Append(t.name)
            .Append(FormattableString.Invariant($" ({p.x:0.0}, {p.y:0.0}, {p.z:0.0})"))
            .Append(t.childCount > 0 ? $" [{t.childCount}]" : "")
            .Append(t.GetComponent<ParticleSystem>() is ParticleSystem fire && fire
                ? (fire.emission.enabled ? FormattableString.Invariant($" (particles {fire.emission.rateOverTimeMultiplier:0.0}/s)") : " (particles off)")
                : "")
            .Append(t.gameObject.activeSelf ? "" : " (inactive)")
            .Append('\n');
        // Depth counts printed levels: 1 prints only the roots, and 2 adds their direct children.
        if (level + 1 < depth)
        {
            foreach (Transform child in t)
            {
                TreeLine(child, level + 1, depth, text);
            }
        }
    }

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Matching ignores case, so "space" gives KeyCode.Space.
    /// </summary>
    private static KeyCode Key(string word) => Enum.Parse<KeyCode>(word, true);
}
