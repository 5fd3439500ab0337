// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): a slot of the autoloader cassette.
namespace Applications.SciencesAppsShared.GridAtlas.BussinessLogic.Interfaces
{
    public class AutoloaderCassetteSlot : IAutoloaderCassetteSlot
    {
        public AutoloaderCassetteSlot(int slotNumber)
        {
            SlotNumber = slotNumber;
        }

        public int SlotNumber { get; }
    }
}
