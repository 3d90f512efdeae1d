// Plain stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are names; a new object belongs to the
// scene being built, else to the active one; loading destroys the old scene's objects, runs the host's scene builder
// and raises sceneLoaded; unloading destroys the scene's root objects).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;
        public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; }
    }

    [Serializable]
    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;
        private readonly string m_Name;

        internal Scene(int handle, string name) { m_Handle = handle; m_Name = name; }

        public int handle { get { return m_Handle; } }
        public string name { get { return m_Name; } }
        /// <summary>
        /// The path is built from the name under a fixed Assets/Scenes folder, whereas Unity gives
        /// the scene's actual asset path.
        /// </summary>
        public string path { get { return m_Name == null ? null : "Assets/Scenes/" + m_Name + ".unity"; } }
        public int buildIndex { get { return m_Name == null ? -1 : EngineLoop.BuildScenes.IndexOf(m_Name); } }
        public bool isLoaded { get { return m_Handle != 0 && SceneManager.IsLoaded(this); } }
        public bool isDirty { get { return false; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public bool IsValid() { return m_Handle != 0; }

        public GameObject[] GetRootGameObjects()
        {
            if (!isLoaded) return new GameObject[0];
            return EngineLoop.RootGameObjects().ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        private static int nextHandle;
        private static readonly List<Scene> loaded = new List<Scene>();
        private static Scene active;
        private static Scene building;

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityEngine.Events.UnityAction<Scene> sceneUnloaded;
        public static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Name of the first scene (the one active before any load). Stand-in's own setting.</summary>
        public static string InitialSceneName = "Main";

        static SceneManager() { ResetState(); }

        internal static void ResetState()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            loaded.Clear();
            active = new Scene(++nextHandle, InitialSceneName);
            loaded.Add(active);
        }

        internal static bool IsLoaded(Scene s) { return loaded.Contains(s); }
        internal static Scene SceneOfNewObjects { get { return building.IsValid() ? building : active; } }

        public static int sceneCount { get { return loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return EngineLoop.BuildScenes.Count; } }

        public static Scene GetActiveScene() { return active; }
        public static bool SetActiveScene(Scene scene)
        {
            if (!loaded.Contains(scene)) return false;
            Scene old = active;
            active = scene;
            if (activeSceneChanged != null) activeSceneChanged(old, scene);
            return true;
        }

        public static Scene GetSceneAt(int index) { return loaded[index]; }

        public static Scene GetSceneByName(string name)
        {
            foreach (Scene s in loaded) if (s.name == name) return s;
            return default(Scene);
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (Scene s in loaded) if (s.buildIndex == buildIndex) return s;
            return default(Scene);
        }

        private static string NameOf(int index)
        {
            if (index < 0 || index >= EngineLoop.BuildScenes.Count) throw new ArgumentException("Scene with build index " + index + " is not in the build settings");
            return EngineLoop.BuildScenes[index];
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }
        public static Scene LoadScene(string sceneName, LoadSceneParameters parameters) { return LoadNow(sceneName, parameters.loadSceneMode); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadNow(sceneName, mode); }

        /// <summary>
        /// Loading runs at once, inside the call, and a name missing from the build list still
        /// loads. Unity loads on the next frame and reports an error for a scene not in the build
        /// settings.
        /// </summary>
        private static Scene LoadNow(string sceneName, LoadSceneMode mode)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(sceneName ?? "");
            Scene scene = new Scene(++nextHandle, name);
            if (mode == LoadSceneMode.Single)
            {
                EngineLoop.DestroySceneObjects();
                Scene[] old = loaded.ToArray();
                loaded.Clear();
                foreach (Scene s in old)
                    if (sceneUnloaded != null) sceneUnloaded(s);
                loaded.Add(scene);
                Scene prev = active;
                active = scene;
                Time.levelLoadTime = Time.time;
                if (activeSceneChanged != null) activeSceneChanged(prev, scene);
            }
            else
            {
                loaded.Add(scene);
            }
            Action<Scene> builder;
            building = scene;
            if (EngineLoop.SceneBuilders.TryGetValue(name, out builder) && builder != null) builder(scene);
            building = default(Scene);
            if (sceneLoaded != null) sceneLoaded(scene, mode);
            return scene;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters parameters) { return LoadSceneAsync(sceneName, parameters.loadSceneMode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Action attempt = null;
            attempt = () =>
            {
                if (!op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    EngineLoop.QueueSceneOp(attempt);
                    return;
                }
                LoadNow(sceneName, mode);
                op.Complete();
            };
            EngineLoop.QueueSceneOp(attempt);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            EngineLoop.QueueSceneOp(() =>
            {
                Scene s = GetSceneByName(sceneName);
                if (s.IsValid())
                {
                    foreach (GameObject g in EngineLoop.RootGameObjects())
                        if (g.sceneOf == s && !g.dontDestroyOnLoad) EngineLoop.DestroyNow(g);
                    loaded.Remove(s);
                    if (sceneUnloaded != null) sceneUnloaded(s);
                }
                op.Complete();
            });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }
    }
}
