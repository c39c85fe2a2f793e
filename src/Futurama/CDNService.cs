/*
 * Keeps local copies of CDN directories in step with their remote manifests. A manifest is fetched
 * through the download queue at priority 100 and compared with manifest.local.json by
 * CDNManifestSubService. Each asset that needs updating is queued, and its success callback checks
 * the size, writes the bytes atomically under the context lock, then records the version in the
 * local manifest. Awake creates the sub-services, so the public methods rely on it having run.
 * CleanupDownloadedAssets deletes cached files below the required bundle versions and passes those
 * minimums on for later version choices.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

using UnityEngine;

using Alsanor.Futurama;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.IO;
using Alsanor.Services.Core.Storage;
using Alsanor.Utils;

namespace Alsanor.Futurama {
[RequireComponent (typeof(CDNDownloadQueueSubService))]
public class CDNService : MonoBehaviour {
  public const string PREVENT_STREAMING_HEADER = "ALSANOR_PREVENT_STREAMING";

  public const bool DOWNLOAD_ON_WIFI_ONLY_DEFAULT = true;

  private const int MANIFEST_DOWNLOAD_TIMEOUT_SECONDS = 30;

  private const int ASSET_DOWNLOAD_TIMEOUT_SECONDS = 40;

  private const int MANIFEST_DOWNLOAD_PRIORITY = 100;

  private string _manifestBaseURL;

  private string _localBasePath;

  private CDNManifestSubService _manifestSubService;

  private CDNDownloadQueueSubService _downloadQueueSubService;

  private bool _downloadOnWIFIOnly = DOWNLOAD_ON_WIFI_ONLY_DEFAULT ;

  private SbsContextLock _contextLock = new SbsContextLock() ;

  public bool downloadOnWIFIOnly {
    get { return _downloadOnWIFIOnly; }
    // Before Awake the queue component has not been looked up yet, so the value is kept here and
    // Awake copies it over.
    set {
      _downloadOnWIFIOnly = value ;

      if (_downloadQueueSubService != null) {
        _downloadQueueSubService.downloadOnWIFIOnly = value ;
      }
    }
  }

  /// <summary>
  /// Captures an optional leading slash, a first directory of word characters, and the rest:
  /// "/hs/animations/spec.json" gives base_dir "hs".
  /// </summary>
  private readonly Regex _fullResourcePathRegex = new Regex ("^\\/?(?<base_dir>\\w*)\\/(?<resource>.*)$");

  private void Awake() {
    Alsanor.ThreadSafe.Unity3D.Init ();

    _localBasePath = System.IO.Path.Combine (StoragePaths.LargeStoragePath, "cdn");
    _manifestBaseURL = String.Format ("https://cdn-manifest.example/assets/{0}", ServiceConstant.sbsGameId);

    _manifestSubService = new CDNManifestSubService (_contextLock, GetLocalPath);

    _downloadQueueSubService = GetComponent <CDNDownloadQueueSubService> ();
    _downloadQueueSubService.downloadOnWIFIOnly = downloadOnWIFIOnly;
    _downloadQueueSubService.active = true;
  }

  private void Update() {
  }

  public void SyncDirectory(string cdnDirectoryPath, int priority = 0) {
    // shouldRetry is true here, so a failed manifest fetch is requeued rather than reported; null
    // reaches this callback only when the downloaded JSON deserializes to null.
    LoadManifestForDirectory (cdnDirectoryPath, delegate(CDNManifest manifest) {
      if (manifest == null) {
        Log.InfoFormat ("CDN : FAILED TO FETCH MANIFEST {0}", cdnDirectoryPath);
        return;
      }

      Action <CDNManifest> syncDirectoryManifestRetrieved = (CDNManifest manifestRetrieved) => {
        Log.InfoFormat ("CDN : GATHERING FILES TO DOWNLOAD FROM {0}", cdnDirectoryPath);

        // Get files to download
        var localManifest = _manifestSubService.GetCachedManifest (cdnDirectoryPath, "manifest.local.json");
        var downloadsToQueue = GetDownloads (cdnDirectoryPath, manifestRetrieved, localManifest, priority);
        foreach (var download in downloadsToQueue) {
          _downloadQueueSubService.Enqueue (download);
          Log.InfoFormat ("CDN : ADDED TO DOWNLOAD QUEUE {0}", download.assetKey);
        }

        _downloadQueueSubService.active = true;

        // Make sure that sync caused new downloads aren't being waited upon
        if (priority > 25) {
          _downloadQueueSubService.ResetDelayTimer ();
        }
      };

      syncDirectoryManifestRetrieved (manifest);
    } , true);
  }
  
  public bool GetDirectoryIsSynced(string cdnDirectoryPath) {
    var synced = false ;

    var remoteManifest = _manifestSubService.GetCachedManifest (cdnDirectoryPath, "manifest.json");
    var localManifest = _manifestSubService.GetCachedManifest (cdnDirectoryPath, "manifest.local.json");

    // Synced means the local manifest needs nothing downloaded. With no local manifest, only an
    // empty remote manifest counts as synced, and with no cached remote manifest the result is
    // false.
    if (remoteManifest != null && localManifest != null) {
      synced = (_manifestSubService.GetAssetsToDownload (remoteManifest, localManifest).Count == 0) ;
    } else if (remoteManifest != null) {
      synced = (remoteManifest.Count == 0) ;
    }

    return synced ;
  }

  public CDNDownloadQueueSubService.Status GetDownloadQueueStatus() {
    return _downloadQueueSubService.GetStatus() ;
  }

  /*
     * Note: This method assumes that the Downloader will first be synced with a certain manifest ,
     * and then called to remove files that should no longer be in the cache. If the Downloader is
     * disabled at any point then this method would be unsuitably called.
     */

  public void CleanupDownloadedAssets(Dictionary<string, int> minBundleVersions) {
    // Copies the table so that later changes by the caller do not reach the copy stored for
    // version filtering.
    minBundleVersions = new Dictionary<string, int> (minBundleVersions);

    Log.InfoFormat ("CDN : CLEANING UP LOCALLY CACHED FILES [minBundleVersions.Count={0}]", minBundleVersions.Count);

    Dictionary<string, CDNManifest> localManifests = new Dictionary<string, CDNManifest>();

    foreach (var kvp in minBundleVersions) {
      if (_fullResourcePathRegex.IsMatch(kvp.Key)) {
        var m = _fullResourcePathRegex.Match(kvp.Key);
        var baseDir = m.Groups["base_dir"].Value;

        var resourcePath = kvp.Key;
        var minBundleVersion = kvp.Value;

        CDNManifest localManifest = null;

        // Local manifests are read once per base directory and reused; a missing one is not
        // stored, so it is looked up again for the next path.
        if (!localManifests.ContainsKey(baseDir)) {
          localManifest = _manifestSubService.GetCachedManifest(baseDir, "manifest.local.json");
          if (localManifest != null) {
            localManifests[baseDir] = localManifest;
          }
        }
        else {
          localManifest = localManifests[baseDir];
        }

        // A resource is removed only if it has exactly one recorded entry, which is how
        // UpdateManifest writes them, and its bundleVersion is below the minimum: recorded 2 with
        // a minimum of 3 is deleted, while 3 is kept.
        if (localManifest != null && localManifest.ContainsKey(resourcePath) && localManifest[resourcePath].Count == 1 && localManifest[resourcePath][0].bundleVersion < minBundleVersion) {
          try {
            string manifestPath = System.IO.Path.Combine (GetLocalPath (baseDir), "manifest.local.json");
            // File deletion and the manifest rewrite happen under the manifest's lock; any failure
            // is logged and the loop moves on to the next resource.
            _contextLock.With(manifestPath, () => {
              File.Delete(GetLocalPath(resourcePath));
              
              localManifest.Remove(resourcePath);
              var json = JSON.Serialize(localManifest, false, 1, ' ');
              File.WriteAllText(manifestPath, json);
            });
            
            Log.InfoFormat("CDN : REMOVED INCOMPATIBLE FILE {0}", GetLocalPath(resourcePath));
          } catch (Exception e) {
            Log.ErrorFormat("CDN SERVICE : FAILED TO REMOVE INCOMPATIBLE FILE {0} : {1}", GetLocalPath(resourcePath), e);
          }
        }
      }
    }

    // Stored last, so that later version choices in GetMostRecentAssetVersion also skip remote
    // entries below these minimums.
    _manifestSubService.minBundleVersions = minBundleVersions;
  }

  // The CDNManifest holds the information needed to download and install assets that should be updated.
  // If we already have the file at the correct version then we don't want to add it to the downloads.
  private List<CDNDownloadQueueSubService.Download> GetDownloads(
      string cdnDirectoryPath,
      CDNManifest manifest,
      CDNManifest localManifest,
      int priority) {
    var downloadsToQueue = new List<CDNDownloadQueueSubService.Download>() ;

    // Filter manifest only to contain assets that should be updated
    var assetsToDownload = _manifestSubService.GetAssetsToDownload(manifest, localManifest) ;

    foreach (var kvp in assetsToDownload) {
      var assetKey = kvp.Key ;
      var versionEntry = kvp.Value ;
      var assetLocalPath = GetLocalPath (assetKey) ;

      // Rejects keys whose resolved path leaves the cache root, for example one with ".."
      // segments.
      if (!IsInsideLocalBasePath (assetLocalPath)) {
        Log.InfoFormat ("CDN : SKIPPING {0}, LOCAL PATH OUTSIDE CDN CACHE", assetKey);
        continue;
      }
      
      // Each download will be queued in the _downloadQueueSubService
      var thisDownload = new CDNDownloadQueueSubService.Download () {
        url = versionEntry.url,
        assetKey = assetKey,
        timeout = MANIFEST_DOWNLOAD_TIMEOUT_SECONDS,
        shouldRetry = true,
        priority = priority,
        onDownloadSuccess = (byte[] bytes) => OnAssetDownloadSuccess(bytes, versionEntry, assetKey, assetLocalPath, cdnDirectoryPath)
      } ;

      // Each request keeps shouldRetry true, so a failed fetch, or a size mismatch thrown by its
      // success callback, puts it back on the queue. The values its callback captures are declared
      // inside the loop, so each request writes its own asset.
      downloadsToQueue.Add (thisDownload) ;
    }

    return downloadsToQueue ;
  }

  public class CDNWrongFileSizeException : Exception {
    public CDNWrongFileSizeException(string message) : base(message) {
      Log.Warning (message);
    }
  }
  
  private bool OnAssetDownloadSuccess(byte[] bytes,
      CDNManifest.VersionEntry assetVersionData,
      string assetKey,
      string assetLocalPath,
      string manifestDirectoryPath) { 
    // A size mismatch throws, which the queue's Rescue handler turns into a retry; nothing is
    // written in that case.
    if (bytes.Length != assetVersionData.fileSize) {
      throw new CDNWrongFileSizeException (
        string.Format("CDN : FILESIZES DO NO MATCH FOR {0} ({1} vs {2})", assetKey, bytes.Length, assetVersionData.fileSize)
      );
    }

    // The file is written before the local manifest entry, so the manifest records a version only
    // after its bytes are on disk.
    WriteBytesToFileWithLock (bytes, assetLocalPath);

    _manifestSubService.UpdateManifest (
      System.IO.Path.Combine (GetLocalPath(manifestDirectoryPath), "manifest.local.json"),
      assetKey,
      assetVersionData);

    Log.InfoFormat ("CDN : SUCCESSFULLY DOWNLOADED {0}", assetKey);

    return true ;
  }

  private void WriteBytesToFileWithLock(byte[] bytes, string path) {
    _contextLock.With (path, () => {
      try {
        EnsureLocalDirectory (path);
        AtomicFile.WriteDataAtomic (path, newPath => {
          int offset = 0;
          var firstChars = string.Empty;
          // Compares the first bytes, one char per byte, with PREVENT_STREAMING_HEADER. On a
          // match, the header and one more byte after it are left out of the written file: with
          // the 25-character header, writing starts at offset 26.
          for (var i = 0; i < PREVENT_STREAMING_HEADER.Length && i < bytes.Length; i++) {
            var c = Convert.ToChar(bytes[i]).ToString();
            firstChars += c;
          }
          if (firstChars == PREVENT_STREAMING_HEADER) {
            offset = PREVENT_STREAMING_HEADER.Length + 1;
            Log.Debug("CDN : STRIPPING NO STREAMING HEADER");
          }
          using (FileStream fileStream = new FileStream(newPath, FileMode.Create, FileAccess.Write)) {
            fileStream.Write (bytes, offset, bytes.Length - offset);
            fileStream.Close ();
          }
        });
      }
      catch (Exception) {
        Log.Warning ("CDN : FAILED TO WRITE DATA " + path);
        throw;
      }
    });
  }

  /// <summary>
  /// Fetches the latest manifest from the cdn, causes network IO request.
  /// </summary>
  /// <param name="callback">
  /// Callback is never called with a null manifest, instead the user will
  /// recieve the last cached manifest or none at all if it does not exist.
  /// </param>
  public void FetchManifestForDirectory(string cdnPath, Action<CDNManifest> callback) {
    LoadManifestForDirectory (cdnPath, delegate(CDNManifest manifest) {
      // A null result from LoadManifestForDirectory, caused by a failed fetch or null JSON, falls
      // back to the cached manifest.json copy.
      callback (manifest ?? _manifestSubService.GetCachedManifest (cdnPath, "manifest.json"));
    });
  }

  public void LoadManifestForDirectory(string cdnPath, Action<CDNManifest> callback, bool shouldRetry = false) {
    Log.InfoFormat ("CDN : DOWNLOADING MANIFEST {0}", cdnPath);

    var manifestUrl = String.Format ("{0}/{1}/{2}", _manifestBaseURL, StripCDNDirectoryPath (cdnPath), "manifest.json");

    // We want the Manifest retrieval to have first priority, as to not be blocked by other downloads!
    var getManifestDownload = new CDNDownloadQueueSubService.Download () {
      url = manifestUrl,
      timeout = MANIFEST_DOWNLOAD_TIMEOUT_SECONDS,
      shouldRetry = shouldRetry,
      assetKey = Path.Combine(cdnPath, "manifest.json"),
      priority = MANIFEST_DOWNLOAD_PRIORITY,
      onDownloadSuccess = (byte[] bytes) => {
        // The bytes are saved as the cached manifest.json before parsing, and that copy is what
        // GetCachedManifest and FetchManifestForDirectory read later; parsing uses the bytes
        // exactly as downloaded.
        WriteBytesToFileWithLock (bytes, Path.Combine (GetLocalPath (cdnPath), "manifest.json") );

        var content = Encoding.UTF8.GetString (bytes) ;
        var manifest = JSON.Deserialize<CDNManifest> (content) ;

        callback (manifest);

        Log.InfoFormat ("CDN : DOWNLOADED MANIFEST {0}", cdnPath);
        return true ;
      },
      onDownloadFailed = ex => callback (null) 
    } ;

    // Because the assetKey is built from cdnPath, a second load for the same directory replaces
    // one still waiting in the queue.
    _downloadQueueSubService.Enqueue (getManifestDownload);
    _downloadQueueSubService.active = true;
  }

  //////////////////////////////// Paths and File IO ///////////////////////////////

  public string GetLocalPath(string cdnPath) {
    return Path.Combine (_localBasePath, cdnPath);
  }

  private bool IsInsideLocalBasePath(string localPath) {
    try {
      // The trailing separator keeps sibling folders out: with base "/data/cdn", "/data/cdnx/a"
      // fails because it does not start with "/data/cdn/". Paths that GetFullPath cannot resolve
      // give false.
      var basePath = Path.GetFullPath (_localBasePath).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      var fullPath = Path.GetFullPath (localPath);
      return fullPath.StartsWith (basePath, StringComparison.Ordinal);
    }
    catch (Exception) {
      return false;
    }
  }

  private void EnsureLocalDirectory(string localPath) {
    var directory = Path.GetDirectoryName (localPath);

    // File.Exists is false for a directory, so CreateDirectory is called every time; it leaves an
    // existing directory as it is.
    if (!File.Exists (directory)) {
      Directory.CreateDirectory (directory);
    }
  }

  private string StripCDNDirectoryPath(string cdnPath) {
    // Removes one leading and one trailing slash: "/hs/animations/" becomes "hs/animations".
    if (cdnPath.Length > 0 && cdnPath [0] == '/') {
      cdnPath = cdnPath.Substring (1);
    }

    if (cdnPath.Length > 0 && cdnPath [cdnPath.Length - 1] == '/') {
      cdnPath = cdnPath.Substring (0, cdnPath.Length - 1);
    }

    return cdnPath;
  }
  
}
}
