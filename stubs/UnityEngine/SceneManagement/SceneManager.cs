// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are not written, so loading records the scene's name, is done at once and tells sceneLoaded, where the host program places the scene's blank placeholder.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Additive = 1
    }

    public struct Scene
    {
        private readonly string _name;

        internal Scene(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _name; }
        }
    }

    public class SceneManager
    {
        private static readonly List<Scene> _loaded = new List<Scene>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount
        {
            get { return _loaded.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return _loaded[index];
        }

        /// <summary>
        /// Unity loads over later frames and raises sceneLoaded once the scene is in; this stub
        /// adds the scene to the loaded list and raises sceneLoaded before it returns.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Scene scene = new Scene(sceneName);
            _loaded.Add(scene);
            if (sceneLoaded != null)
            {
                sceneLoaded(scene, mode);
            }
            return new AsyncOperation();
        }

        public static bool UnloadScene(string sceneName)
        {
            int index = _loaded.FindIndex(delegate(Scene scene) { return scene.name == sceneName; });
            if (index < 0)
            {
                return false;
            }
            Scene scene = _loaded[index];
            _loaded.RemoveAt(index);
            if (sceneUnloaded != null)
            {
                sceneUnloaded(scene);
            }
            return true;
        }
    }
}
