// Stand-in for the engine's scene management (UnityEngine.SceneManagement): scene loads run the host's builders.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // Queued: at the end of the frame the current scene is unloaded and the registered builder runs.
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineLoop.QueueScene(null, sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            EngineLoop.QueueScene(sceneName, -1);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineLoop.activeSceneName, buildIndex = EngineLoop.activeSceneIndex };
        }
    }
}
