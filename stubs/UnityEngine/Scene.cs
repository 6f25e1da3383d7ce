// Stand-in for Unity's SceneManagement: the host's one scene; LoadScene and LoadSceneAsync record the
// loaded scene names and raise sceneLoaded (no scene assets exist here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public string path => name;
        public int buildIndex { get; internal set; }
        public bool isLoaded => IsValid();
        public bool IsValid() => !string.IsNullOrEmpty(name);
        public GameObject[] GetRootGameObjects() => Object.FindObjectsOfType<GameObject>(true).Where(g => g.transform.parent == null).ToArray();
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        static readonly List<Scene> loaded = new List<Scene> { new Scene { name = "Boot" } };

        // A new start holds the boot scene only.
        internal static void Reset() => loaded.RemoveRange(1, loaded.Count - 1);

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount => loaded.Count;
        public static int sceneCountInBuildSettings => loaded.Count;
        public static Scene GetActiveScene() => loaded[0];
        public static Scene GetSceneAt(int index) => loaded[index];
        public static Scene GetSceneByName(string name) => loaded.FirstOrDefault(s => s.name == name);
        public static bool SetActiveScene(Scene scene)
        {
            var old = loaded[0];
            loaded.Remove(scene);
            loaded.Insert(0, scene);
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex.ToString(), LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var scene = new Scene { name = sceneName, buildIndex = loaded.Count };
            if (mode == LoadSceneMode.Single) loaded.Clear();
            loaded.Add(scene);
            Debug.Log("Scene loaded: " + sceneName);
            sceneLoaded?.Invoke(scene, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex.ToString(), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(sceneBuildIndex.ToString(), mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            return new AsyncOperation { isDone = true };
        }

        public static bool UnloadScene(string sceneName)
        {
            var scene = GetSceneByName(sceneName);
            if (!loaded.Remove(scene)) return false;
            sceneUnloaded?.Invoke(scene);
            return true;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(loaded.FirstOrDefault(s => s.buildIndex == sceneBuildIndex));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (loaded.Remove(scene)) sceneUnloaded?.Invoke(scene);
            return new AsyncOperation { isDone = true };
        }
    }
}
