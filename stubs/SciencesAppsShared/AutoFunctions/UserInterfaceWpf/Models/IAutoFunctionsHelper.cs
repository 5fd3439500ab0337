// Stand-in for the SciencesAppsShared auto-function UI framework: helpers shared by the auto-function screens (none of
// its members is used here).
namespace Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models
{
    public interface IAutoFunctionsHelper
    {
    }
}
