namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// Every resource counts as available, so nothing is downloaded.
	/// </summary>
	public class HeadlessAssetService : IAssetService
	{
		public ICDNConfig cdnConfig { set {} }

		public bool downloadOnWIFIOnly { get; set; }

		public bool IsResourceAvailable(string resourcePath)
		{
			return true;
		}

		public void ForceDownloadResource(string resourcePath) {}

		public AssetService.DownloadStatus GetDownloadStatus()
		{
			return AssetService.DownloadStatus.Idle;
		}
	}
}
