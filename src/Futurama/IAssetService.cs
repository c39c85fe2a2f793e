/*
 * Checks whether downloadable resources are present and forces their download, using a CDN config
 * and a Wi-Fi-only flag.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;
	

    public interface IAssetService
    {
        ICDNConfig cdnConfig { set; }
        bool downloadOnWIFIOnly { get; set;}

        bool IsResourceAvailable(string resourcePath);
        void ForceDownloadResource(string resourcePath);

        AssetService.DownloadStatus GetDownloadStatus();
    }
}
