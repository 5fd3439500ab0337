namespace Applications.Epu.UserInterfaceWpf.Models
{
    /// <summary>Something that may be unavailable to the operator.</summary>
    public interface IOptionalAware
    {
        /// <summary>
        /// In dependent task view models this is false whenever there is no current session.
        /// </summary>
        bool IsAvailable { get; }
    }
}
