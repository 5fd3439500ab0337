namespace Applications.Epu.InfrastructureWpf.Helpers
{
    /// <summary>
    /// Service to get the ToolReadiness availability
    /// </summary>
    public interface IToolReadinessAvailabilityService
    {
        /// <summary>
        /// Gets a value indicating whether the tool readiness server is available or not.
        /// </summary>
        /// <value><c>true</c> if this instance is available; otherwise, <c>false</c>.</value>
        bool IsAvailable { get; }
    }
}
