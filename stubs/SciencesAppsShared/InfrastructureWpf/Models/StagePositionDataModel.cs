// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's stage position data model: the stage position at
// which the image in its image holder was taken (none while there is no image).
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Models
{
    public class StagePositionDataModel : IStagePositionDataModel
    {
        private readonly IImageDataModel imageDataModel;

        public StagePositionDataModel(IImageDataModel imageDataModel)
        {
            this.imageDataModel = imageDataModel;
        }

        public StagePosition? StagePosition => imageDataModel.MicroscopeImage?.MicroscopeData.Stage?.Position;
    }
}
