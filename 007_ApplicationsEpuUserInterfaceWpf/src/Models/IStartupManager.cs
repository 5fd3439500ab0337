namespace Applications.Epu.UserInterfaceWpf.Models
{
    public interface IStartupManager
    {
        bool IsInitializing { get; }
    }
}
