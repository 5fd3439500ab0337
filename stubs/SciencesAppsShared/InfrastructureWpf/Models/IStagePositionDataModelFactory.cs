// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's stage position data model factory: makes the stage
// position model of an image holder.
namespace Applications.SciencesAppsShared.InfrastructureWpf.Models
{
    public interface IStagePositionDataModelFactory
    {
        IStagePositionDataModel Create(IImageDataModel imageDataModel);
    }
}
