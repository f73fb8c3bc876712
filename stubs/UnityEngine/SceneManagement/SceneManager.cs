// Stand-in for UnityEngine.SceneManagement (engine): scenes are built by the host's scene table through
// EngineRuntime.SceneBuilder; LoadScene replaces the scene's objects (except DontDestroyOnLoad ones).
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.Internal;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name => m_Name;
        /// <summary>
        /// The path is built from the name under Assets/Scenes, whereas Unity gives the scene's
        /// real asset path.
        /// </summary>
        public string path => m_Name == null ? null : "Assets/Scenes/" + m_Name + ".unity";
        public int buildIndex => m_Name == null ? -1 : EngineRuntime.BuildScenes.IndexOf(m_Name);
        /// <summary>
        /// The handle is the name's hash, so two loads of one scene share it; Unity gives each
        /// loaded scene its own handle.
        /// </summary>
        public int handle => m_Name == null ? 0 : m_Name.GetHashCode();
        public bool IsValid() => m_Name != null;
        public static bool operator ==(Scene a, Scene b) => a.m_Name == b.m_Name;
        public static bool operator !=(Scene a, Scene b) => a.m_Name != b.m_Name;
        public override bool Equals(object o) => o is Scene s && s.m_Name == m_Name;
        public override int GetHashCode() => handle;
    }

    public class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
            {
                try { h(scene, mode); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        public static Scene GetActiveScene() => new Scene(EngineRuntime.s_ActiveScene);
        public static Scene GetSceneByName(string name) => EngineRuntime.SceneKnown(name) ? new Scene(name) : default;

        static string NameOf(int buildIndex) => buildIndex >= 0 && buildIndex < EngineRuntime.BuildScenes.Count ? EngineRuntime.BuildScenes[buildIndex] : "#" + buildIndex;
        public static void LoadScene(string sceneName) => EngineRuntime.LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineRuntime.LoadScene(sceneName, mode);
        public static void LoadScene(int sceneBuildIndex) => EngineRuntime.LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => EngineRuntime.LoadScene(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineRuntime.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => EngineRuntime.LoadSceneAsync(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => EngineRuntime.LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => EngineRuntime.LoadSceneAsync(NameOf(sceneBuildIndex), mode);
    }

    public static class SceneUtility
    {
        // The build settings' index of a scene, by its path or its name; -1 when it is not in them.
        public static int GetBuildIndexByScenePath(string scenePath) =>
            EngineRuntime.BuildScenes.IndexOf(System.IO.Path.GetFileNameWithoutExtension(scenePath));
    }
}
