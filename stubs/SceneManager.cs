// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): destroys all but the objects kept
// with DontDestroyOnLoad and builds the named scene through the builder the host registered.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(string sceneName) { Engine.Load(sceneName); }
}
