// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's stage position data model: the stage position of
// the image in its image holder (none of its members is used here).
namespace Applications.SciencesAppsShared.InfrastructureWpf.Models
{
    public class StagePositionDataModel : IStagePositionDataModel
    {
    }
}
