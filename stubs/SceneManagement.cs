// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): scenes are not files here; a
// load destroys what is not kept and raises sceneLoaded so that the host builds the new scene.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        static Scene active;
        internal static string pending;
        static LoadSceneMode pendingMode;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            pending = sceneName;
            pendingMode = mode;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            foreach (var root in Engine.objects.Where(o => !o.kept && o.transform.parent == null).ToList())
            {
                Object.Destroy(root);
            }
            active = new Scene { name = pending };
            pending = null;
            sceneLoaded?.Invoke(active, pendingMode);
        }
    }
}
