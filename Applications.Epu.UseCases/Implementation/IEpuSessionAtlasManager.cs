/*
 * Declares the atlas operations that EPU session code calls, and adds helpers that turn a
 * PhysicalPoint into System.Drawing float types.
 */
#nullable enable
namespace Applications.Epu.UseCases.Implementation
{
    using Applications.SciencesAppsShared.GridAtlas.BussinessLogic;
    using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.Interfaces;
    using Applications.SciencesAppsShared.GridAtlas.Datamodel;
    using Rendario.Applications.Common.Types;
    using System.Collections.Generic;
    using Rendario.SharedObjects;
    using System.Drawing;

    public interface IEpuSessionAtlasManager
    {
        VerificationResult CanAtlasBeOverwritten(int slotId, string atlasSessionPath);

        IAtlas? GetUpdatedAtlasForEpu(ProgressAction onProgress);

        IReadOnlyCollection<int> GetSlotsContainingAtlasData();

        IReadOnlyCollection<int> GetNonIdleSlotsContainingAtlasData();

        void AssignAtlasToCurrentEpuSession(int slotId);

        IAtlas? GetCurrentEpuAtlas();

        Dictionary<IAutoloaderCassetteSlot, string> GetAllSlots();
    }

    static class PhysicalPointExtensionMethods
    {
        public static SizeF ToSizeF(this PhysicalPoint size) =>
            new SizeF((float)size.X, (float)size.Y);

        /// <summary>
        /// Divides the distance by each axis value of the point, so each component is the distance
        /// measured in units of that axis. Example: distance 10 with X 2 and Y 4 gives (5, 2.5). A
        /// zero axis gives infinity or NaN.
        /// </summary>
        public static PointF ToPixels(this PhysicalPoint size, double distance) =>
            new PointF((float)(distance / size.X), (float)(distance / size.Y));
    }
}
#nullable restore
