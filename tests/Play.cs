using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's scenes and plays the example's commands, as a player would.
public static class Play
{
    /// <summary>
    /// Every test drives the one static engine and GameSystem.instance, which is why the assembly
    /// turns off parallel runs. With freshSettings false, the previous prefs file and its saved
    /// settings carry over.
    /// </summary>
    public static void Start(int scene, bool freshSettings = true)
    {
        Engine.Reset();
        if (freshSettings)
        {
            PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid()}.txt");
        }
        Scenes.Register();
        Program.Load(scene);
    }

    /// <summary>
    /// Outputs are joined in command order, so a "show" result can be searched for text.
    /// </summary>
    public static string Do(params string[] lines) => string.Concat(lines.Select(Program.Execute));

    // Holds the keys (e.g. "W D") for the given seconds, then lets go and lets the player stop.
    public static string Walk(string keys, float seconds)
    {
        string[] held = keys.Split(' ');
        // "W D" for 2 seconds plays hold W, hold D, wait 2, release W, release D, wait 0.1.
        return Do(held.Select(k => "hold " + k).Concat(new[] { $"wait {seconds}" }).Concat(held.Select(k => "release " + k)).Append("wait 0.1").ToArray());
    }

    public static GameObject Find(string name) => Program.Find(name);

    public static T Find<T>(string name) => Find(name).GetComponent<T>();

    // A copy of an item prefab from the game's database, as the game makes one.
    public static Item NewItem(string name, int count = 1)
    {
        // First throws when no prefab has the name.
        Item item = UnityEngine.Object.Instantiate(ItemsDatabase.instance.items.First(i => i.name == name));
        item.itemCount = count;
        return item;
    }
}
