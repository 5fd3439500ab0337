// Stand-in for Applications.SciencesAppsShared.GridAtlas: a slot of the autoloader cassette.
namespace Applications.SciencesAppsShared.GridAtlas.BussinessLogic.Interfaces
{
    public interface IAutoloaderCassetteSlot
    {
        int SlotNumber { get; }
    }
}
