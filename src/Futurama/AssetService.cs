/*
 * Loads prefabs from asset bundles that are either shipped in streaming assets (named in
 * cdnConfig.includedAssetBundles) or downloaded by the required CDNService component. LoadResource
 * checks availability, then a coroutine loads the bundle, instantiates its first asset as a
 * GameObject and hands it to the success callback. A resource that is not available fails at once
 * and queues a sync of its top-level directory with the CDN, so a later call may succeed.
 * cdnConfig must be assigned before any query, and the CDN service is fetched in Awake.
 */
using System;
using System.Collections;
using System.IO;

using UnityEngine;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama {
	[RequireComponent(typeof(CDNService))]
    public class AssetService : MonoBehaviour, IAssetService {

		public enum DownloadStatus {
            None,
            Downloading,
            Waiting,
            Idle
        }

		public ICDNConfig cdnConfig { private get; set; }

		public bool downloadOnWIFIOnly {
			
			get {
				return _cdnService.downloadOnWIFIOnly;
			}

			set {
				_cdnService.downloadOnWIFIOnly = value;
			}
		}

		private CDNService _cdnService;

		#region unity3d lifecycle

		private void Awake() {
			
			_cdnService = GetComponent<CDNService>();
		}

		#endregion // unity3d lifecycle


		#region IAssetService implementation

		/// <summary>
		/// A resource counts as available if it was shipped with the build or if its downloaded
		/// file already exists at the CDN service's local path.
		/// </summary>
		public bool IsResourceAvailable(string resourcePath) {
			
			bool isIncluded   = cdnConfig.includedAssetBundles.Contains(resourcePath);
			string fullPath   = GetFullDownloadedAssetPath(resourcePath);
			bool isDownloaded = File.Exists(fullPath);

			return isIncluded || isDownloaded;
		}


		/// <summary>
		/// Clears the Wi-Fi-only flag on the shared CDN service, which then stays off for later
		/// downloads as well, and does nothing for resources that are already available.
		/// </summary>
		public void ForceDownloadResource(string resourcePath) {

            if (!IsResourceAvailable(resourcePath)) {

                _cdnService.downloadOnWIFIOnly = false;
                _cdnService.SyncDirectory(GetAssetDirectory(resourcePath), 50);
            }
            
		}


		public void LoadResource(string resourcePath, Action<GameObject> successCallback, Action failureCallback) {
			
			bool isAvailable = IsResourceAvailable(resourcePath);

			if (isAvailable) {
				
				StartCoroutine(LoadAndInstantiate(resourcePath, successCallback, failureCallback));

			} else {

				// The failure callback runs immediately; the sync only fetches the directory for a
				// later attempt and does not retry this load.
				failureCallback();
                _cdnService.SyncDirectory(GetAssetDirectory(resourcePath), 50);
			}
			
		}

        /// <summary>
        /// Statuses None, Inactive and any unknown value all report None.
        /// </summary>
        public DownloadStatus GetDownloadStatus()
        {
            switch(_cdnService.GetDownloadQueueStatus())
            {
                case CDNDownloadQueueSubService.Status.Downloading:
                return DownloadStatus.Downloading;

                case CDNDownloadQueueSubService.Status.Waiting:
                return DownloadStatus.Waiting;

                case CDNDownloadQueueSubService.Status.Idle:
                return DownloadStatus.Idle;

                case CDNDownloadQueueSubService.Status.None:
                case CDNDownloadQueueSubService.Status.Inactive:
                return DownloadStatus.None;

                default:
                return DownloadStatus.None;
            }
        }
		#endregion

		#region asset management

		IEnumerator LoadAndInstantiate(string resourcePath, Action<GameObject> successCallback, Action failureCallback) {
			
			bool isIncluded = cdnConfig.includedAssetBundles.Contains(resourcePath);
			string url      = isIncluded ? GetFullIncludedAssetURL(resourcePath) : ("file://" + GetFullDownloadedAssetPath(resourcePath));

			using(var www = new WWW(url)) {

				yield return www;

				if (www.error != null) {
					
					Log.InfoFormat("www.error "+www.error);
					Log.Error("ASSET SERVICE : FAILED TO LOAD RESOURCE [1] " + resourcePath);

					failureCallback();
					yield break;
				}

				AssetBundle bundle = www.assetBundle;

				if (bundle == null) {
					
					Log.Error("ASSET SERVICE : FAILED TO LOAD RESOURCE [2] " + resourcePath);

					failureCallback();
					yield break;
				}

				string[] assetNames = bundle.GetAllAssetNames();

				// An empty bundle is unloaded together with its assets before failing, since
				// nothing from it will be used.
				if (assetNames == null || assetNames.Length == 0) {
					
					Log.Error("ASSET SERVICE : FAILED TO LOAD RESOURCE [3] " + resourcePath);
					bundle.Unload(true);

					failureCallback();
					yield break;
				}

				// Only the first name returned by the bundle is loaded, so each bundle is expected
				// to carry one prefab.
				AssetBundleRequest request = bundle.LoadAssetAsync(assetNames[0], typeof(GameObject));
				yield return request;

				bool shouldDeleteFile = true;
                GameObject go = null;

				try {
					GameObject prefab = request.asset as GameObject;
					// The file is marked for deletion only when the first asset did not come back
					// as a GameObject; any later exception leaves the downloaded file in place.
					shouldDeleteFile  = prefab == null;

                    Log.AssertFatal(prefab != null, string.Format("FAILED TO LOAD PREFAB FROM ASSET BUNDLE {0}", resourcePath));

                    go = GameObject.Instantiate(prefab);
					Log.AssertFatal(go != null, string.Format("FAILED TO INSTATIATE PREFAB FROM ASSET BUNDLE {0}", resourcePath));

					successCallback(go);

                    // only unload bundle, but leave loaded assets in memory
                    bundle.Unload(false);

				} catch (Exception e) {

					// Passing true also frees assets already loaded from the bundle, so a partly
					// created instance is destroyed next and does not outlive them.
					bundle.Unload(true);

					if (go != null) {
						GameObject.Destroy(go);
					}
					
					failureCallback();

					if (shouldDeleteFile) {
						// Deletes the downloaded path even for shipped bundles; when no such file
						// exists, SafeDelete does nothing.
						SafeDelete(GetFullDownloadedAssetPath(resourcePath));
					}

					Log.Info("ASSET SERVICE : EXCEPTION " + e);
					Log.Error("ASSET SERVICE : FAILED TO LOAD RESOURCE [4] " + resourcePath);
				}

			}
			
		}

		private void SafeDelete(string path) {
			
			Log.InfoFormat("ASSET SERVICE : SAVE DELETE FILE AT {0}", path);

			if (File.Exists(path)) {

				try {
					File.Delete(path);
					Log.WarningFormat("ASSET SERVICE : DELETED FILE AT PATH = {0}", path);

				} catch (Exception e) {
					Log.Info("ASSET SERVICE : EXCEPTION " + e.Message);
					Log.ErrorFormat("ASSET SERVICE : FAILED TO DELETE FILE AT PATH {0}", path);
				}
			}
		}
        

		private string GetFullIncludedAssetURL(string resourcePath) {

			string url = Path.Combine(Application.streamingAssetsPath, resourcePath);
			
			return url;
		}

		private string GetFullDownloadedAssetPath(string resourcePath) {

			string path = _cdnService.GetLocalPath(resourcePath);
			
			return path;
		}

		private string GetAssetDirectory(string resourcePath) {

            string assetDirectory = string.Empty;
            // Takes the first folder of the resource's directory: on a platform using '/' as
            // separator, "levels/world1/bundle" gives "levels/world1" and then "levels". A
            // resource with no folder yields an empty string.
            string[] pathComponents = Path.GetDirectoryName(resourcePath).Split('/');
            if (pathComponents.Length > 0) {

                assetDirectory = pathComponents[0];
            }
			return assetDirectory;
		}

		#endregion // asset management
	}

} // Alsanor.Futurama
