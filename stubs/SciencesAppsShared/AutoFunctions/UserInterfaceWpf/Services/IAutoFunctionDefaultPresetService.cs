// Stand-in for the SciencesAppsShared auto-function UI framework: the default optics preset of each auto function
// (none of its members is used here).
namespace Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Services
{
    public interface IAutoFunctionDefaultPresetService
    {
    }
}
