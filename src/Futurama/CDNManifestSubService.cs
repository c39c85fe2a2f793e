/*
 * Reads and writes manifest JSON files in the local CDN cache and decides which remote asset
 * versions to download. Each file access runs inside the shared SbsContextLock, keyed by the file
 * path. GetAssetsToDownload compares a remote manifest with the local one through
 * GetMostRecentAssetVersion. That method filters entries by app version and by the externally set
 * minBundleVersions table. UpdateManifest records each finished download.
 */
using System.Collections.Generic;
using System.IO;

using Alsanor.Foundation.Json;
using Alsanor.Services.Core.Storage;

namespace Alsanor.Futurama {
  public class CDNManifestSubService {
    public delegate string GetLocalPathDelegate(string cdnPath);

    private readonly SbsContextLock _contextLock;

    private GetLocalPathDelegate _getLocalPath;

    /// <summary>
    /// Minimum bundle version per asset CDN path; when the table is null or has no key for a path,
    /// the bundle check does not apply to it.
    /// </summary>
    public Dictionary<string, int> minBundleVersions { get; set; }

    public CDNManifestSubService(SbsContextLock contextLock, GetLocalPathDelegate getLocalPath) {
      _contextLock = contextLock;
      _getLocalPath = getLocalPath;
    }

    public CDNManifest GetCachedManifest(string cdnPath, string manifestFilename) {
      var localPath = Path.Combine(_getLocalPath(cdnPath), manifestFilename);

      // Returns null when the file does not exist.
      return _contextLock.With(localPath, () => {
        CDNManifest manifest = null;

        if (File.Exists(localPath)) {
          var manifestString = File.ReadAllText(localPath);
          manifest = JSON.Deserialize<CDNManifest>(manifestString);
        }

        return manifest;
      });
    }

    public Dictionary<string, CDNManifest.VersionEntry> GetAssetsToDownload(CDNManifest manifest,
      CDNManifest localManifest) {
      var assetsToDownload = new Dictionary<string, CDNManifest.VersionEntry>() ;

      foreach (var manifestAssetInfo in manifest) {
        var cdnDirectoryPath = manifestAssetInfo.Key;
        var localPath = _getLocalPath(cdnDirectoryPath);

        // Most likely we want to restart the download process if the file
        // hasn't already been downloaded. The local manifest can think that
        // we have already downloaded it since for some weird reason it can
        // write the manifest before the file. This can also happen while on
        // focus preloading over a bad network.
        var fileExists = File.Exists(localPath);

        // An asset is queued if there is no local manifest, its local file is missing, or the
        // remote offers a higher eligible fileVersion.
        var shouldDownload = (localManifest == null || !fileExists ||
                              NewerAssetVersionAvailable(cdnDirectoryPath, manifest, localManifest));

        if (shouldDownload) {
          var mostRecentAssetVersion = GetMostRecentAssetVersion(manifestAssetInfo.Value, cdnDirectoryPath);

          // Assets whose remote versions all fail the app or bundle version filters are left out,
          // even when a download seemed needed.
          if (mostRecentAssetVersion != null) {
            assetsToDownload[cdnDirectoryPath] = mostRecentAssetVersion;
          }
        }
      }

      return assetsToDownload ;
    }

    /// <summary>
    /// Returns true if the provided asset has a newer version available on CDN.
    /// </summary>
    /// <param name="assetCdnPath">
    /// The CDN directory path of an asset that should be updated i.e. /hs/animations/current/spec.json
    /// </param>
    public bool NewerAssetVersionAvailable(string assetCdnPath, CDNManifest manifest, CDNManifest localManifest) {
      var newerVersionAvailable = true;

      // An asset absent from the local manifest counts as newer. Otherwise eligible fileVersions
      // are compared: remote 5 against local 4 gives true, and 4 against 4 gives false. If only
      // the remote has an eligible version the result is true, and if the remote has none it is
      // false. The remote manifest must contain assetCdnPath.
      if (localManifest.ContainsKey(assetCdnPath)) {
        var remoteAssetVersion = GetMostRecentAssetVersion(manifest[assetCdnPath], assetCdnPath);
        var localAssetVersion = GetMostRecentAssetVersion(localManifest[assetCdnPath], assetCdnPath);
        if (remoteAssetVersion != null && localAssetVersion != null) {
          newerVersionAvailable = remoteAssetVersion.fileVersion > localAssetVersion.fileVersion;
        }
        else if (remoteAssetVersion != null) {
          newerVersionAvailable = true;
        }
        else {
          newerVersionAvailable = false;
        }
      }

      return newerVersionAvailable;
    }

    public CDNManifest.VersionEntry GetMostRecentAssetVersion(List<CDNManifest.VersionEntry> versions,
      string assetCdnPath) {
      CDNManifest.VersionEntry bestVersion = null;

      foreach (var version in versions) {
        // An entry replaces the current best only if its fileVersion is strictly higher and it
        // passes both filters, so a tie keeps the earlier entry; an empty list or no passing entry
        // gives null.
        if (bestVersion == null || version.fileVersion > bestVersion.fileVersion) {
          if (MinAppVersionInRange(version.minAppVersion) && BundleVersionInRange(assetCdnPath, version.bundleVersion)) {
            bestVersion = version;
          }
        }
      }

      return bestVersion;
    }
    
    private static bool MinAppVersionInRange(string minAppVersion)
    {
      // An entry with no minimum app version always passes; otherwise it passes unless
      // AppVersion.Compare of the built-in app version against the minimum returns -1.
      return minAppVersion == string.Empty || AppVersion.Compare("1.8.2", minAppVersion) != -1 ;
    }

    private bool BundleVersionInRange(string resourceId, int bundleVersion)
    {
      bool valid = true;
      int minBundleVersion = 0;
      // With a minimum of 3 for this path, bundleVersion 2 is excluded, and so is an unset
      // bundleVersion of -1.
      if (minBundleVersions != null && minBundleVersions.TryGetValue(resourceId, out minBundleVersion) && bundleVersion < minBundleVersion)
      {
        Log.InfoFormat("CDN SERVICE : EXCLUDING {0}, BUNDLE VERSION = {1} < MIN_BUNDLE_VERSION = {2}", resourceId, bundleVersion, minBundleVersion);
        valid = false;
      }
      return valid;
    }

    public CDNManifest UpdateManifest(string manifestPath, string assetKey, CDNManifest.VersionEntry assetVersionData) {
      return _contextLock.With(manifestPath, () => {
        CDNManifest localManifest = null;

        if (File.Exists(manifestPath)) {
          var cdnManifestContents = File.ReadAllText(manifestPath);
          localManifest = JSON.Deserialize<CDNManifest>(cdnManifestContents);
          Log.Assert(localManifest != null, string.Format("CDN SERVICE : FAILED TO READ FROM MANIFEST PATH = {0} / JSON = {1}", manifestPath, cdnManifestContents));
        }

        if (localManifest == null) {
          localManifest = new CDNManifest();
        }

        // The asset's list is replaced with a single entry, the version just downloaded; if the
        // file could not be read or parsed, a fresh manifest is started.
        localManifest[assetKey] = new List<CDNManifest.VersionEntry>() { assetVersionData };

        var json = JSON.Serialize(localManifest, false, 1, ' ');
        File.WriteAllText(manifestPath, json);
        return localManifest;
      });
    }
  }
}
