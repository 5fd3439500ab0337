namespace Applications.Epu.UserInterfaceWpf.Models
{
    /// <summary>Tells whether the application is still starting up.</summary>
    public interface IStartupManager
    {
        /// <summary>
        /// While this is true, task view models neither enter nor exit their task when activation
        /// changes.
        /// </summary>
        bool IsInitializing { get; }
    }
}
