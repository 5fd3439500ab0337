using Applications.SciencesAppsShared.InfrastructureWpf.Models;

namespace Applications.Epu.UserInterfaceWpf.Models
{
    /// <summary>The grid square shown on the hole selection screen.</summary>
    public interface IGridSquareData
    {
        /// <summary>
        /// The view model treats a null MicroscopeImage as no image acquired.
        /// </summary>
        IImageDataModel ImageDataModel { get; }
    }
}
