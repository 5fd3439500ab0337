// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): the atlases it acquired, per autoloader slot.
using System.Collections.Generic;
using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.Interfaces;
using Applications.SciencesAppsShared.GridAtlas.Datamodel;
using Rendario.Applications.Common.Types;

namespace Applications.SciencesAppsShared.GridAtlas.BussinessLogic.AtlasImport
{
    public interface IAtlasImportService
    {
        Result IsAtlasPresent { get; }

        Result CanUpdateAtlas { get; }

        (IAtlas atlas, int slotNumber) CurrentAtlas { get; }

        string AtlasId { get; }

        IReadOnlyCollection<int> GetSlotsContainingAtlasData();

        IEnumerable<IAutoloaderCassetteSlot> GetAllSlots();

        (IAtlas atlas, string atlasId) GetAtlasAndId(int slotNumber);

        string GetSampleName(int slotNumber);

        IAtlas GetCurrentEpuAtlas(string atlasId);
    }
}
