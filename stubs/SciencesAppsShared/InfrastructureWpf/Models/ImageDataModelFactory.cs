// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's image data model factory: makes empty image holders.
namespace Applications.SciencesAppsShared.InfrastructureWpf.Models
{
    public class ImageDataModelFactory : IImageDataModelFactory
    {
        public IImageDataModel CreateImageDataModel() => new ImageDataModel();
    }
}
