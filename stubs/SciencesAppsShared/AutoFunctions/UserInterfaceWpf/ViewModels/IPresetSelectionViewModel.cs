// Stand-in for the SciencesAppsShared auto-function UI framework: the preset choice shown beside an auto function
// (none of its members is used here).
namespace Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.ViewModels
{
    public interface IPresetSelectionViewModel
    {
    }
}
