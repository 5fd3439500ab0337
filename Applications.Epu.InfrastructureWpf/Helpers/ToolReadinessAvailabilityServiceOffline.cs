namespace Applications.Epu.InfrastructureWpf.Helpers
{
    /// <summary>
    /// The ToolReadinessAvailabilityServiceOffline
    /// </summary>
    public class ToolReadinessAvailabilityServiceOffline : IToolReadinessAvailabilityService
    {
        /// <summary>
        /// Gets a value indicating whether the tool readiness server is available or not for offline mode
        /// </summary>
        /// <value><c>true</c> by default.</value>
        public bool IsAvailable => true;
    }
}
