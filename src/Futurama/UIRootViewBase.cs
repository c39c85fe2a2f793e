/*
 * Root under which screen view prefabs live; it keeps a map from view id to view. On Awake it
 * registers every child that carries both a PrefabHelper and a view. CreateSubView loads more
 * views from Resources, stretches them under this root and adds them under their load path.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class UIRootViewBase : MonoBehaviour, IUIRootView
    {
        private readonly IDictionary<string, IMediatableView> _attachedPrefabs = new Dictionary<string, IMediatableView>();
        public IDictionary<string, IMediatableView> attachedPrefabs
        {
            get { return _attachedPrefabs; }
        }

        public UIScreenTypeId rootType { get; protected set; }

        protected virtual void Awake()
        {
            var helpers = GetComponentsInChildren<PrefabHelper>(true);
            var helperCount = helpers.Length;
            for (var i = 0; i < helperCount; ++i)
            {
                var helper = helpers[i];

                var viewType = typeof(IMediatableView);
                IMediatableView view = helper.gameObject.GetComponent(viewType) as IMediatableView;

                if (view != null)
                {
                    // Turns the asset path into a Resources path; for example,
                    // Assets/Resources/UI/Menu.prefab gives UI/Menu, which matches the id
                    // CreateSubView uses.
                    var viewId = helper.prefabPath.Replace(".prefab", string.Empty);
                    viewId = viewId.Replace("Assets/Resources/", string.Empty);
                    // Indexer assignment lets a later view with the same id replace the earlier
                    // one.
                    _attachedPrefabs[viewId] = view;
                }
            }
        }

        #region IUIRootView's Methods
        public IMediatableView CreateSubView(string prefabId)
        {
            var prefab = Resources.Load<GameObject>(prefabId);
            if (prefab == null)
            {
                Log.Error("Couldn't Load: " + prefabId, string.Empty);
            }

            var gameObject = CreateGameObject(prefab);
            var viewType = typeof(IMediatableView);
            IMediatableView view = gameObject.GetComponent(viewType) as IMediatableView;
            // The load path becomes the view's id, the same key used in the map.
            view.viewId = prefabId;
            _attachedPrefabs[prefabId] = view;
            return view;
        }

        protected virtual GameObject CreateGameObject(GameObject prefab)
        {
            var gameObject = Object.Instantiate(prefab) as GameObject;
            gameObject.transform.SetParent(transform, false);
            (gameObject.transform as RectTransform).SetToStreched();
            return gameObject;
        }
        #endregion
    }
}
