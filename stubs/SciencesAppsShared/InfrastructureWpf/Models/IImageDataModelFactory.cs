// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's image data model factory: makes the holder of the
// image a screen shows.
namespace Applications.SciencesAppsShared.InfrastructureWpf.Models
{
    public interface IImageDataModelFactory
    {
        IImageDataModel CreateImageDataModel();
    }
}
