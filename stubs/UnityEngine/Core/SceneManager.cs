// Stand-in for the Unity engine (UnityEngine.SceneManagement): loading a scene unloads the current one and asks the host to build the next.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() => name != null;
        public bool isLoaded => true;
        public int buildIndex => -1;
    }

    public static class SceneManager
    {
        internal static string activeName = "";
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCount => 1;
        public static Scene GetActiveScene() => new Scene { name = activeName };

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// mode is ignored, so an Additive load still unloads the current scene, unlike Unity.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (EngineLoop.inFrame) EngineLoop.pendingScene = sceneName; else LoadNow(sceneName);
        }
        /// <summary>
        /// The index is turned into its decimal string and loaded as a scene name, unlike Unity,
        /// which loads by build index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex.ToString());
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { LoadScene(sceneName, mode); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }

        internal static void LoadNow(string sceneName)
        {
            foreach (var g in EngineLoop.AllObjects.Where(g => g.transform.parent == null && !g.dontDestroy)) EngineLoop.DestroyNow(g);
            activeName = sceneName;
            Time.levelLoad = Time.timeD;
            EngineLoop.sceneLoader?.Invoke(sceneName);
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
