/*
 * Loads world map content through the AssetService and attaches it under this object with zero
 * local position and rotation. It then calls the optional success callback. A null path or a
 * failed load logs an error and calls the optional error callback instead. Awake expects an object
 * tagged "Services" with an AssetService.
 */
using UnityEngine;
using System;

namespace Alsanor.Futurama
{
    public class WorldMapContentLoader : MonoBehaviour
	{
		string _resourcePath;
		AssetService _assetService;

		private void Awake()
		{
			_assetService = GameObject.FindGameObjectWithTag("Services").GetComponent<AssetService>();
		}

		public void LoadContent(string resourcePath, Action onWorldContentLoaded = null, Action onError = null)
		{
			// Kept so the failure log can report the path.
			_resourcePath = resourcePath;

			if (resourcePath != null)
			{
				_assetService.LoadResource(resourcePath,
					worldmapContent =>
					{
						OnWorldmapContentLoaded(worldmapContent);
						CallIfNotNull(onWorldContentLoaded);
					},
					() =>
					{
						Log.ErrorFormat("WorldMapContentLoader : FAILED TO LOAD WORLDMAP CONTENT = {0} / LoadResource failed", _resourcePath);
						CallIfNotNull(onError);
					});
			}
			else
			{
				Log.ErrorFormat("WorldMapContentLoader : FAILED TO LOAD WORLDMAP CONTENT = {0}", _resourcePath);
				CallIfNotNull(onError);
			}
		}

		void CallIfNotNull(Action callback)
		{
			if (callback != null)
			{
				callback();
			}
		}

		private void OnWorldmapContentLoaded(GameObject worldmapContent)
		{
			// The local position and rotation are reset after parenting, so the content sits
			// exactly at this object's origin.
			worldmapContent.transform.SetParent(transform);
			worldmapContent.transform.localPosition = Vector3.zero;
			worldmapContent.transform.localRotation = Quaternion.identity;
		}
	}
} // namespace Alsanor.Futurama
