// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's IImageExporter: saves a shown image (no member is used here).
namespace Applications.SciencesAppsShared.InfrastructureWpf.Utils
{
    public interface IImageExporter
    {
    }
}
