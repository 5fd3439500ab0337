// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): a slot of the autoloader cassette.
namespace Applications.SciencesAppsShared.GridAtlas.BussinessLogic.Interfaces
{
    public interface IAutoloaderCassetteSlot
    {
        int SlotNumber { get; }
    }
}
