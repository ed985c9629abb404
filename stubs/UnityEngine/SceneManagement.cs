// Stand-in for the Unity engine: SceneManager. Loading a scene happens at the end of the frame, through EngineLoop.sceneloader.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => buildIndex >= 0 && buildIndex < SceneManager.names.Length ? SceneManager.names[buildIndex] : "";
        public bool isLoaded => buildIndex == SceneManager.current;
        public bool IsValid() => buildIndex >= 0;
    }

    public static class SceneManager
    {
        internal static int pending = -1;
        internal static int current = 0;

        /// <summary>Stand-in: the build's scene names by index, set by the Player.</summary>
        public static string[] names = new string[0];

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>
        /// Fixed at 1, where Unity counts every loaded scene.
        /// </summary>
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => names.Length;

        internal static void loaded(int index) => sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single);

        public static Scene GetActiveScene() => new Scene { buildIndex = current };
        public static Scene GetSceneAt(int index) => GetActiveScene();
        public static Scene GetSceneByBuildIndex(int index) => new Scene { buildIndex = index };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        /// <summary>
        /// The mode is ignored, so Additive replaces the scene as Single would, unlike Unity.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => pending = Array.IndexOf(names, sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);

        /// <summary>
        /// Reports done at once, while Unity's operation stays unfinished until the scene has
        /// loaded.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { pending = sceneBuildIndex; return new AsyncOperation { done = true }; }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation { done = true }; }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(sceneBuildIndex);
        public static bool UnloadScene(int sceneBuildIndex) => true;
        public static bool UnloadScene(string sceneName) => true;
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => new AsyncOperation { done = true };
        public static AsyncOperation UnloadSceneAsync(string sceneName) => new AsyncOperation { done = true };
    }
}
