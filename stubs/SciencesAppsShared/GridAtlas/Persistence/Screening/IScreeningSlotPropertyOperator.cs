// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): the stored properties of the cassette slots.
namespace Applications.SciencesAppsShared.GridAtlas.Persistence.Screening
{
    public interface IScreeningSlotPropertyOperator
    {
        string GetAtlasAcquisitionStatus(int slot);
    }
}
