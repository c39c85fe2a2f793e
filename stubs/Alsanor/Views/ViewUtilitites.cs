// Stand-in for the maker's ViewUtilitites (view helpers reached from the Alsanor.* namespaces without a using): building child objects and sub-views from prefabs.
using Alsanor.Strange.Mediators;
using UnityEngine;

namespace Alsanor
{
    public static class ViewUtilitites
    {
        /// <summary>
        /// Instantiates prefab as a child of gameObject, keeping the prefab's local layout.
        /// </summary>
        public static GameObject CreateChildObjectFromPrefab(GameObject prefab, GameObject gameObject)
        {
            GameObject child = UnityEngine.Object.Instantiate(prefab);
            AttachGameObjectAsChild(child, gameObject);
            return child;
        }

        /// <summary>
        /// As above, with the prefab loaded from Resources at path.
        /// </summary>
        public static GameObject CreateChildObjectFromPrefab(string path, GameObject gameObject)
        {
            return CreateChildObjectFromPrefab(Resources.Load<GameObject>(path), gameObject);
        }

        public static void AttachGameObjectAsChild(GameObject child, GameObject gameObject)
        {
            child.transform.SetParent(gameObject.transform, false);
        }

        /// <summary>
        /// Creates the prefab at path under parent and returns its view, with the path as viewId.
        /// </summary>
        public static IMediatableView CreateSubView(string path, GameObject parent)
        {
            GameObject child = CreateChildObjectFromPrefab(path, parent);
            IMediatableView view = child.GetComponent(typeof(IMediatableView)) as IMediatableView;
            view.viewId = path;
            return view;
        }
    }
}
