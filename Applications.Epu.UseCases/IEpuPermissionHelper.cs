namespace Applications.Epu.UseCases
{
    /// <summary>
    /// Tells how the EPU session takes part in a multi-grid session (handed in by the caller).
    /// </summary>
    public interface IEpuPermissionHelper
    {
        bool IsMultiGridInUse();

        /// <summary>
        /// Returns the atlas id that the given multi-grid slot uses.
        /// </summary>
        string GetAtlasIdUsedOnMultiGridSession(int slotId);

        bool IsCurrentEpuSessionInQueue();
    }
}
