// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's image data model: holds the microscope image a
// screen shows.
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Models
{
    public class ImageDataModel : IImageDataModel
    {
        public MicroscopeImage MicroscopeImage { get; set; }
    }
}
