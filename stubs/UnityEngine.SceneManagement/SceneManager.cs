// Stand-in for UnityEngine.SceneManagement: the scenes the host registers, loaded at the end of a
// frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }

        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // A name with no registered scene gives index -1 here. Unity instead logs an error and
            // returns null.
            return LoadSceneAsync(Engine.scenes.FindIndex(s => s.name == sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(sceneBuildIndex, op);
            return op;
        }

        internal static void RaiseLoaded(Scene scene)
        {
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        static SceneManager()
        {
            Engine.Resetting += () => sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Done when the frame's pending scene load has run.
    /// </summary>
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
