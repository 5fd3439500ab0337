namespace Applications.Epu.UserInterfaceWpf.Models
{
    /// <summary>The view model of the Smart EPU settings shown beside the hole selection.</summary>
    public interface ISmartEpuViewModel
    {
    }
}
