// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope interface): reads the name/value
// sections of the application's config file through System.Configuration; null when the section or key is absent.
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;

namespace Rendario.Applications.Common.Omp.Interface
{
    public class ConfigHelper : IConfigHelper
    {
        public bool? GetBoolFromConfig(string section, string key) =>
            bool.TryParse(GetValue(section, key), out bool value) ? value : (bool?)null;

        public double? GetDoubleFromConfig(string section, string key) =>
            double.TryParse(GetValue(section, key), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : (double?)null;

        public int? GetIntFromConfig(string section, string key) =>
            int.TryParse(GetValue(section, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : (int?)null;

        private static string GetValue(string section, string key) =>
            (ConfigurationManager.GetSection(section) as NameValueCollection)?[key];
    }
}
