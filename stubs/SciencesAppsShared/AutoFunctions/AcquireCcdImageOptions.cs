// Stand-in for the SciencesAppsShared auto-function tasks: options of an image acquisition.
namespace Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Tasks
{
    public enum AcquireCcdImageOptions
    {
        RunAutoFunctions
    }
}
