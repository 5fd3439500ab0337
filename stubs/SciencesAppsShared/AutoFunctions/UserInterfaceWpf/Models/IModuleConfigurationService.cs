// Stand-in for the SciencesAppsShared auto-function UI framework: the stored settings of type T of an auto-function
// module (none of its members is used here).
namespace Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models
{
    public interface IModuleConfigurationService<T>
    {
    }
}
