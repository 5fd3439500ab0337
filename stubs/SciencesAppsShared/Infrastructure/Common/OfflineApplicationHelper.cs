// Stand-in for the maker's shared infrastructure (Applications.SciencesAppsShared.Infrastructure.Common): tells whether
// the application runs offline (appSettings key "OfflineMode" = true in the app config; absent = online).
using System.Configuration;

namespace Applications.SciencesAppsShared.Infrastructure.Common
{
    public static class OfflineApplicationHelper
    {
        public const string OfflineModeKey = "OfflineMode";

        public static bool IsOffline()
        {
            return bool.TryParse(ConfigurationManager.AppSettings[OfflineModeKey], out var offline) && offline;
        }
    }
}
