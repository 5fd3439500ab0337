// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): an in-memory atlas import service, given its cassette slots and atlases by its caller.
using System.Collections.Generic;
using System.Linq;
using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.Interfaces;
using Applications.SciencesAppsShared.GridAtlas.Datamodel;
using Rendario.Applications.Common.Types;

namespace Applications.SciencesAppsShared.GridAtlas.BussinessLogic.AtlasImport
{
    public class AtlasImportService : IAtlasImportService
    {
        /// <summary>The slot of the 'Single Atlas' (a grid not loaded from the cassette).</summary>
        public const int SingleAtlasSlot = -1;

        private readonly List<IAutoloaderCassetteSlot> slots = new List<IAutoloaderCassetteSlot>();
        private readonly Dictionary<int, string> sampleNames = new Dictionary<int, string>();
        private readonly Dictionary<int, (IAtlas atlas, string atlasId)> atlases = new Dictionary<int, (IAtlas atlas, string atlasId)>();
        private int? currentSlot;

        /// <summary>Whether the Atlas application lets the atlas be updated (decided by the caller).</summary>
        public Result CanUpdateAtlas { get; set; } = new Result(true, string.Empty);

        public Result IsAtlasPresent => currentSlot.HasValue
            ? new Result(true, string.Empty)
            : new Result(false, "No Atlas is available. Please acquire an Atlas first.");

        public (IAtlas atlas, int slotNumber) CurrentAtlas =>
            currentSlot.HasValue ? (atlases[currentSlot.Value].atlas, currentSlot.Value) : (null, SingleAtlasSlot);

        public string AtlasId => currentSlot.HasValue ? atlases[currentSlot.Value].atlasId : null;

        public void AddSlot(int slotNumber, string sampleName)
        {
            slots.Add(new AutoloaderCassetteSlot(slotNumber));
            sampleNames[slotNumber] = sampleName;
        }

        /// <summary>An atlas acquired (or re-acquired) for the grid in the slot; it becomes the current atlas.</summary>
        public void AcquireAtlas(int slotNumber, string atlasId, IAtlas atlas)
        {
            atlases[slotNumber] = (atlas, atlasId);
            currentSlot = slotNumber;
        }

        public void DeleteAtlas(int slotNumber)
        {
            atlases.Remove(slotNumber);
            if (currentSlot == slotNumber)
            {
                currentSlot = null;
            }
        }

        public IReadOnlyCollection<int> GetSlotsContainingAtlasData() =>
            slots.Select(s => s.SlotNumber).Where(atlases.ContainsKey).ToArray();

        public IEnumerable<IAutoloaderCassetteSlot> GetAllSlots() => slots.ToArray();

        public (IAtlas atlas, string atlasId) GetAtlasAndId(int slotNumber) =>
            atlases.TryGetValue(slotNumber, out var entry) ? entry : (null, null);

        public string GetSampleName(int slotNumber) =>
            sampleNames.TryGetValue(slotNumber, out var name) ? name : string.Empty;

        public IAtlas GetCurrentEpuAtlas(string atlasId) =>
            atlases.Values.FirstOrDefault(a => atlasId != null && a.atlasId == atlasId).atlas;
    }
}
