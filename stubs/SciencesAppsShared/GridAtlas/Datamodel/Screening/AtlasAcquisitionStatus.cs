// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): the atlas acquisition state of a cassette slot.
namespace Applications.SciencesAppsShared.GridAtlas.Datamodel.Screening
{
    public enum AtlasAcquisitionStatus
    {
        Idle
    }
}
