using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one global world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the game as the example does, on fresh PlayerPrefs ("KEY=value ..."), screen and device language.
static class Host {
    public static void Start(string prefs = "", int width = 1080, int height = 1920, SystemLanguage language = SystemLanguage.English) {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        foreach (string pref in prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
            PlayerPrefs.SetInt(pref.Split('=')[0], int.Parse(pref.Split('=')[1]));
        }
        Screen.width = width;
        Screen.height = height;
        Application.systemLanguage = language;
        // What a new process starts with.
        NPBinding.GameServices = new VoxelBusters.NativePlugins.GameServices();
        EpicTranslator.SetTargetLanguage(SystemLanguage.English);
        Program.Start();
    }

    public static string Do(string command) { return Program.Command(command); }

    public static string Text(string path) { return Program.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

    /// Plays, runs off the first corner and waits for the result screen.
    public static void EndRun() {
        Do("play");
        Until(() => Game.obj.isGameEnded);
        Do("wait 0.5");
    }

    /// Runs frames until the condition holds, failing after the given seconds.
    public static void Until(Func<bool> condition, float seconds = 10) {
        for (float t = 0; !condition(); t += Time.deltaTime) {
            Assert.True(t < seconds, "condition not met in time");
            Engine.Frame();
        }
    }
}
