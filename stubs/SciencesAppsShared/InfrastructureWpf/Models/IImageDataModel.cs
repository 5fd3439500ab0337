// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's image data model: the microscope image a screen shows.
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Models
{
    public interface IImageDataModel
    {
        MicroscopeImage MicroscopeImage { get; set; }
    }
}
