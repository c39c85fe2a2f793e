/*
 * Models a CDN manifest as a map from an asset's CDN path to the version entries offered for it,
 * with values derived from each entry's url and metadata.
 */
using System.Collections.Generic;
using System.IO;

using Alsanor.Foundation.Json;

namespace Alsanor.Futurama {
  public class CDNManifest : Dictionary<string, List<CDNManifest.VersionEntry>> {
    public class VersionEntry {
      [JsonIgnore]
      public const string MIN_APP_VERSION_NOT_SET = "";

      [JsonIgnore]
      public const int BUNDLE_VERSION_NOT_SET = -1;

      [JsonIgnore]
      public const string KEY_MIN_APP_VERSION = "minAppVersion";

      [JsonIgnore]
      public const string KEY_BUNDLE_VERSION = "bundleVersion";

      public string url { get; set; }

      public int fileSize { get; set; }

      public int fileVersion { get; set; }

      public Dictionary<string, string> metadata = new Dictionary<string, string>();

      [JsonIgnore]
      public string md5 {
        get {
          // Takes the file name's last underscore-separated part: "tex_ab12.png" gives "ab12";
          // with no underscore, LastIndexOf returns -1 and the whole name is returned.
          var fileName = Path.GetFileNameWithoutExtension(url);
          return fileName.Substring(fileName.LastIndexOf("_") + 1);
        }
      }

      [JsonIgnore]
      public string minAppVersion {
        get {
          string value;
          metadata.TryGetValue(KEY_MIN_APP_VERSION, out value);
          return value ?? string.Empty;
        }
      }

      [JsonIgnore]
      public int bundleVersion {
        get {
          // Falls back to -1 when the key is missing or its text does not parse as an int, so "7"
          // gives 7 and "x" gives -1.
          int value = BUNDLE_VERSION_NOT_SET;
          int readValue;
          string readString;
          metadata.TryGetValue(KEY_BUNDLE_VERSION, out readString);
          if (readString != null && int.TryParse(readString, out readValue)) {
            value = readValue;
          }

          return value;
        }
      }
    }
  }
}
