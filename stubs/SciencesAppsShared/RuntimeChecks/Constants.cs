// Stand-in for the SciencesAppsShared runtime checks: the ids of the runtime checks.
namespace Applications.SciencesAppsShared.RuntimeChecks.BusinessLogic
{
    public static class Constants
    {
        public const string LensSeriesRuntimeCheckId = "LensSeries";
    }
}
