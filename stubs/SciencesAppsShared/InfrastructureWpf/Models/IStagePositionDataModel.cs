// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's stage position data model: the stage position of
// a shown image (none of its members is used here).
namespace Applications.SciencesAppsShared.InfrastructureWpf.Models
{
    public interface IStagePositionDataModel
    {
    }
}
