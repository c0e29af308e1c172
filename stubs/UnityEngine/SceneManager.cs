// A plain stand-in for the Unity engine: scene loading over a fixed build list; the host composes each scene on sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int scene;
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => buildIndex >= 0 && buildIndex < SceneManager.names.Length ? SceneManager.names[buildIndex] : "";
    }

    public static class SceneManager
    {
        /// <summary>
        /// The build list is a fixed array in this stub; Unity takes it from the project's build
        /// settings.
        /// </summary>
        internal static readonly string[] names = { "Start", "StageSelect", "Level" };
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        static Scene active = new Scene { buildIndex = -1 };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadSceneAsync(Array.IndexOf(names, sceneName));
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= names.Length)
            {
                Console.Error.WriteLine("Scene " + sceneBuildIndex + " couldn't be loaded because it is not in the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation { scene = sceneBuildIndex };
            pending.Add(op);
            return op;
        }

        internal static void Flush()
        {
            while (pending.Count > 0 && pending[0].allowSceneActivation)
            {
                AsyncOperation op = pending[0];
                pending.RemoveAt(0);
                foreach (GameObject g in World.objects.ToArray())
                    if (!g.destroyed && g.transform.parent == null && !g.dontDestroy) World.DestroyNow(g);
                World.Compact();
                active = new Scene { buildIndex = op.scene };
                    sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            active = new Scene { buildIndex = -1 };
            sceneLoaded = null;
        }
    }
}
