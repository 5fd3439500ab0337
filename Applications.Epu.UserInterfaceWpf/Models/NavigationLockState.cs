namespace Applications.Epu.UserInterfaceWpf.Models
{
    /// <summary>Whether a running task locks the navigation to other screens.</summary>
    public enum NavigationLockState
    {
        Unlock,
        /// <summary>
        /// Lock sets the task view model's IsRunning to true, and Unlock sets it to false.
        /// </summary>
        Lock
    }
}
