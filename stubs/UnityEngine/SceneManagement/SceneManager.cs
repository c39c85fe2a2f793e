// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are not written, so loading only records the scene's name and is done at once.
using System.Collections.Generic;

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

        public static int sceneCount
        {
            get { return _loaded.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return _loaded[index];
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            _loaded.Add(new Scene(sceneName));
            return new AsyncOperation();
        }

        public static bool UnloadScene(string sceneName)
        {
            int index = _loaded.FindIndex(delegate(Scene scene) { return scene.name == sceneName; });
            if (index < 0)
            {
                return false;
            }
            _loaded.RemoveAt(index);
            return true;
        }
    }
}
