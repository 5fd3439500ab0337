// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): who uses an atlas.
namespace Applications.SciencesAppsShared.GridAtlas.BussinessLogic
{
    public enum AtlasUsageStatus
    {
        Available,
        UsedInMultiGridSession,
        UsedInEpuSession
    }
}
