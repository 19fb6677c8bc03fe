// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes as groups of root objects; a scene named after a MonoBehaviour class gets a root carrying it, a scene of the build that the program makes (EngineLoop.SetBuildScene) gets what it makes, any other scene loads empty.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        private readonly int m_Handle;

        internal Scene(int handle) { m_Handle = handle; }

        internal int handle { get { return m_Handle; } }

        private SceneManager.SceneData Data { get { return SceneManager.Find(m_Handle); } }

        public string name { get { return Data?.Name; } }
        public int buildIndex { get { return Data?.BuildIndex ?? -1; } }
        public bool isLoaded { get { return Data != null && Data.Loaded; } }
        public bool IsValid() { return Data != null; }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public GameObject[] GetRootGameObjects()
        {
            var h = m_Handle;
            return EngineLoop.GetRootGameObjects().Where(g => g.m_SceneHandle == h).ToArray();
        }

        public override int GetHashCode() { return m_Handle; }
        public override bool Equals(object other) { return other is Scene s && s.m_Handle == m_Handle; }
        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
    }

    public static class SceneManager
    {
        internal sealed class SceneData
        {
            public int Handle;
            public string Name;
            public int BuildIndex;
            public bool Loaded;
        }

        private static readonly List<SceneData> s_Scenes = new List<SceneData>();

        /// <summary>What loading a scene of the build (by index) makes, as the program doing the engine's part says.</summary>
        internal static readonly Dictionary<int, Action> s_BuildScenes = new Dictionary<int, Action>();

        private static int s_NextHandle = 1;
        internal static int s_ActiveSceneHandle = CreateInitialScene();

        private static int CreateInitialScene()
        {
            var data = new SceneData { Handle = s_NextHandle++, Name = "Main", BuildIndex = 0, Loaded = true };
            s_Scenes.Add(data);
            return data.Handle;
        }

        internal static SceneData Find(int handle) { return s_Scenes.FirstOrDefault(s => s.Handle == handle); }

        internal static void ResetScenes()
        {
            s_Scenes.Clear();
            s_BuildScenes.Clear();
            s_ActiveSceneHandle = CreateInitialScene();
        }

        public static int sceneCount { get { return s_Scenes.Count; } }

        public static Scene GetActiveScene() { return new Scene(s_ActiveSceneHandle); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            s_ActiveSceneHandle = scene.handle;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            var data = s_Scenes.LastOrDefault(s => s.Name == name);
            return new Scene(data?.Handle ?? 0);
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            EngineLoop.QueueNextFrame(() => Load(sceneName, -1, mode));
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineLoop.QueueNextFrame(() => Load(null, sceneBuildIndex, mode));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            op.CompleteNextFrame(() => Load(sceneName, -1, mode));
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            op.CompleteNextFrame(() => Load(null, sceneBuildIndex, mode));
            return op;
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName)
        {
            var data = s_Scenes.LastOrDefault(s => s.Name == sceneName);
            if (data == null) return false;
            Unload(data);
            return true;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // Even the last loaded scene is unloaded here, which can leave no scene at all; Unity
            // refuses to unload the last loaded scene.
            var data = s_Scenes.LastOrDefault(s => s.Name == sceneName);
            if (data == null) return null;
            var op = new AsyncOperation();
            op.CompleteNextFrame(() => Unload(data));
            return op;
        }

        private static void Unload(SceneData data)
        {
            foreach (var root in new Scene(data.Handle).GetRootGameObjects())
                EngineLoop.DestroyNow(root);
            data.Loaded = false;
            s_Scenes.Remove(data);
            if (s_ActiveSceneHandle == data.Handle && s_Scenes.Count > 0) s_ActiveSceneHandle = s_Scenes[0].Handle;
        }

        private static void Load(string name, int buildIndex, LoadSceneMode mode)
        {
            // A scene loaded by index gets the name "Main" for index 0 and "Scene" plus the index
            // otherwise, and an index that is not in the build still loads an empty scene. Unity
            // names the scene after its asset in the build list and reports an error for an index
            // it lacks.
            if (name == null) name = buildIndex == 0 ? "Main" : "Scene" + buildIndex;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in EngineLoop.GetRootGameObjects())
                    EngineLoop.DestroyNow(root);
                s_Scenes.RemoveAll(s => true);
            }
            var data = new SceneData { Handle = s_NextHandle++, Name = name, BuildIndex = buildIndex, Loaded = true };
            s_Scenes.Add(data);
            var previous = s_ActiveSceneHandle;
            s_ActiveSceneHandle = data.Handle;
            var type = AssetStore.FindBehaviourType(name);
            if (buildIndex >= 0 && s_BuildScenes.TryGetValue(buildIndex, out var build)) build();
            else if (type != null)
            {
                var root = AssetStore.BuildSceneRoot(name, type);
                EngineLoop.MakeLive(root);
            }
            if (mode == LoadSceneMode.Additive && Find(previous) != null) s_ActiveSceneHandle = previous;
        }
    }
}
