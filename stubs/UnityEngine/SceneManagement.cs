// Stand-in for UnityEngine.SceneManagement (Unity engine): no scene files exist, so loading a scene
// only records its name ("scene <name>").
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Host.Record("scene " + sceneName);
        }
    }
}
