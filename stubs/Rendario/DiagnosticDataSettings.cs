// Stand-in for Rendario.Applications.Common.Tasks (the maker's task library): the diagnostic data settings, read from
// the appSettings of the application's config file (keys DiagnosticSaveStrategy and DiagnosticDataDirectory);
// Never, and a folder in the temp folder, when absent.
using System;
using System.Configuration;
using System.IO;

namespace Rendario.Applications.Common.Tasks
{
    public class DiagnosticDataSettings
    {
        public DiagnosticSaveStrategy DiagnosticSaveStrategy { get; set; } = DiagnosticSaveStrategy.Never;

        public string DiagnosticDataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "DiagnosticData");

        public void ReadDiagnosticDataSettingsFromConfigfile()
        {
            var settings = ConfigurationManager.AppSettings;
            DiagnosticSaveStrategy = Enum.TryParse(settings["DiagnosticSaveStrategy"], true, out DiagnosticSaveStrategy strategy)
                ? strategy
                : DiagnosticSaveStrategy.Never;
            DiagnosticDataDirectory = settings["DiagnosticDataDirectory"] ?? DiagnosticDataDirectory;
        }
    }
}
