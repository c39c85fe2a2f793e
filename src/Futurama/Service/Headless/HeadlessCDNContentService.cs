using System.Collections.Generic;

namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// No content delivery: there are no directories to sync, so the content is always synced.
	/// </summary>
	public class HeadlessCDNContentService : ICDNContentService
	{
		public bool isEnabled { get; set; }

		public int directoriesCount
		{
			get { return 0; }
		}

		public int syncedDirectoriesCount
		{
			get { return 0; }
		}

		public bool IsSynced()
		{
			return true;
		}

		public void CleanupDownloadedAssets(Dictionary<string, int> minBundleVersions) {}

		public void Init(bool beginEnabled, float initialDelay, string[] directoriesToSync) {}

		public void SetPriorityToWorld(int worldIndex) {}
	}
}
