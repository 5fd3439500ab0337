// Stand-in for the SciencesAppsShared auto-function UI framework: the state of an auto function as its screen shows it.
namespace Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models
{
    public enum AutoFunctionTaskState
    {
        NotStarted,
        Running,
        Pausing,
        Stopping,
        Completed
    }
}
