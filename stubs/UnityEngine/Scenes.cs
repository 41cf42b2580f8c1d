// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes hold no content here; loading a
// scene by name only records it as loaded.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode
{
    Single,
    Additive
}

public struct Scene
{
    internal string sceneName; // null: not a valid scene

    public string name => sceneName ?? "";
    public bool isLoaded => sceneName != null;
}

public static class SceneManager
{
    private static readonly List<Scene> scenes = new List<Scene>();

    public static int sceneCount => scenes.Count;
    public static Scene GetSceneAt(int index) => scenes[index];
    public static Scene GetActiveScene() => scenes.Count > 0 ? scenes[0] : default;
    public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

    // Single replaces the loaded list, Additive appends; no objects are destroyed.
    public static void LoadScene(string sceneName, LoadSceneMode mode)
    {
        if (mode == LoadSceneMode.Single)
        {
            scenes.Clear();
        }
        scenes.Add(new Scene { sceneName = sceneName });
    }

    internal static void Reset() => scenes.Clear();
}
