// Stand-in for Unity's scene manager: loading a scene raises sceneLoaded.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single }

public struct Scene
{
    public string name { get; internal set; }

    public GameObject[] GetRootGameObjects() => Transform.roots.Select(root => root.gameObject).ToArray();
}

public static class SceneManager
{
    private static Scene activeScene;

    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

    public static Scene GetActiveScene() => activeScene;

    /// <summary>
    /// Unlike Unity, which loads on the next frame, this raises sceneLoaded at once.
    /// </summary>
    public static void LoadScene(string sceneName)
    {
        activeScene = new Scene { name = sceneName };
        sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
    }
}
