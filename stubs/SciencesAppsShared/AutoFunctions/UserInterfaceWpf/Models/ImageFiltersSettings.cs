// Stand-in for the SciencesAppsShared auto-function UI framework: the image filter settings of an auto-function
// module (only used as a type argument here).
namespace Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models
{
    public class ImageFiltersSettings
    {
    }
}
