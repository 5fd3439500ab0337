// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope interface): typed reads of the app config.
namespace Rendario.Applications.Common.Omp.Interface
{
    public interface IConfigHelper
    {
        bool? GetBoolFromConfig(string section, string key);
        double? GetDoubleFromConfig(string section, string key);
        int? GetIntFromConfig(string section, string key);
    }
}
