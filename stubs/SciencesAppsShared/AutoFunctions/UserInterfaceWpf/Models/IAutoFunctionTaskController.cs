// Stand-in for the SciencesAppsShared auto-function UI framework: the controller that runs auto-function tasks one
// after another (none of its members is used here).
namespace Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models
{
    public interface IAutoFunctionTaskController
    {
    }
}
