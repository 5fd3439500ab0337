namespace Applications.Epu.UserInterfaceWpf.Models
{
    /// <summary>The view model of an EPU task screen.</summary>
    public interface IEpuTaskViewModel
    {
    }
}
