// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's stage position data model factory.
namespace Applications.SciencesAppsShared.InfrastructureWpf.Models
{
    public class StagePositionDataModelFactory : IStagePositionDataModelFactory
    {
        public IStagePositionDataModel Create(IImageDataModel imageDataModel) => new StagePositionDataModel();
    }
}
