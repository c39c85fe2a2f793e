// Stand-in for the maker's crash and error reporting (Alsanor.Services.ErrorAnalytics): nothing is reported anywhere.
namespace Alsanor.Services.ErrorAnalytics
{
    public static class ErrorAnalytics
    {
        public static void Init(string gameId, int maxBreadcrumbs, bool enabledInEditor)
        {
        }

        public static void NotifyStart()
        {
        }

        public static void AddBreadcrumb(string breadcrumb)
        {
        }

        public static void UpdateSbsInfo(string deviceId, string userId)
        {
        }
    }
}
