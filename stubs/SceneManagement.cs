// Stand-in for Unity's scene manager: a scene is a builder that the host registers by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;
public enum LoadSceneMode { Single, Additive }

public struct Scene {
    public string name;
}

public static class SceneManager {
    static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static string active;
    static string pending;

    public static void Register(string name, Action builder) { scenes[name] = builder; }

    /// Additive builds now, beside the others; single replaces all but the kept objects at the next frame.
    public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) {
        if (mode == LoadSceneMode.Additive) Engine.Build(scenes[name]);
        else pending = name;
    }

    public static Scene GetActiveScene() { return new Scene { name = active }; }

    internal static void LoadPending() {
        if (pending == null) return;
        active = pending;
        pending = null;
        Engine.Unload();
        Engine.Build(scenes[active]);
    }
}
