// Stand-in for Rendario.Applications.Common.Omp.Interface's config helper: typed values from the application config.
namespace Rendario.Applications.Common.Omp.Interface
{
    public interface IConfigHelper
    {
        int? GetIntFromConfig(string section, string key);
    }
}
