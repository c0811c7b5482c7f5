// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): the active scene's name, and a load
// that takes effect at the end of the frame, when Engine builds the named scene.
namespace UnityEngine.SceneManagement;
public struct Scene
{
    public string name;
}

public static class SceneManager
{
    internal static string active = "", next;
    public static Scene GetActiveScene() => new Scene { name = active };
    public static void LoadScene(string sceneName) => next = sceneName;
}
