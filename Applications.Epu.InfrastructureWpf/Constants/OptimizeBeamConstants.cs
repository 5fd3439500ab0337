namespace Applications.Epu.InfrastructureWpf.Constants
{
    /// <summary>
    /// The optimize beam constants
    /// </summary>
    public static class OptimizeBeamConstants
    {
        /// <summary>
        /// The EPU application name
        /// </summary>
        public const string DatasetAlignmentsApplicationName = "EPU";
    }
}
