/*
 * Immutable pairing of a cassette slot with its atlas acquisition status text, both fixed by the
 * constructor.
 */
using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.Interfaces;

namespace Applications.Epu.UserInterfaceWpf.Utility
{
    public struct SlotDetails
    {
        public IAutoloaderCassetteSlot Slot { get; }

        public string AtlasAcquisitionStatus { get; }

        /// <summary>
        /// A default value made without this constructor holds null for both properties.
        /// </summary>
        public SlotDetails(IAutoloaderCassetteSlot slot, string atlasAcquisitionStatus)
        {
            Slot = slot;
            AtlasAcquisitionStatus = atlasAcquisitionStatus;
        }
    }
}
