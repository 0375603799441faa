// Stand-in for Unity's scene management: loading a scene the host registered (StandIn.AddScene).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(StandIn.activeScene); }

        /// <summary>
        /// At the end of the frame: every root object not kept by DontDestroyOnLoad is destroyed, the
        /// scene is built and sceneLoaded raised.
        /// </summary>
        public static void LoadScene(string sceneName) { StandIn.LoadScene(sceneName); }

        internal static void RaiseLoaded(Scene scene) { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
    }
}
