// Stand-in for the namespace Intelligensia.DownloadManager (outside library): src/ imports it but uses no type from it.
namespace Intelligensia.DownloadManager
{
    internal static class IntelligensiaDownloadManagerNamespace
    {
    }
}
