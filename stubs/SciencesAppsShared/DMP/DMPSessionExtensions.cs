// Stand-in for the DMP (Athena data management platform) client library: extensions of the DMP session.
using Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces;

namespace Applications.SciencesAppsShared.DMP.BusinessLogic.Extensions
{
    public static class DMPSessionExtensions
    {
        public static bool IsDatasetSelected(this IDMPSession session) => !string.IsNullOrEmpty(session.DatasetId);
    }
}
