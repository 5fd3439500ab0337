// Stand-in for Rendario.Applications.Common.Algorithms (the maker's image analysis helpers): saves an image that an
// analysis failed on, with a text file naming the failure, into the diagnostic data folder.
using System;
using System.IO;
using Rendario.Applications.Common.Tasks;
using Rendario.Imaging;

namespace Rendario.Applications.Common.Algorithms
{
    public static class ImageAnalysisFunctions
    {
        public static void SaveImageForDebugging(RawImage image, Exception exception, string source, string details)
        {
            var settings = new DiagnosticDataSettings();
            settings.ReadDiagnosticDataSettingsFromConfigfile();
            Directory.CreateDirectory(settings.DiagnosticDataDirectory);
            var path = Path.Combine(settings.DiagnosticDataDirectory, $"Debug_{DateTime.Now:yyyyMMdd_HHmmss_fffffff}");
            DiagnosticDataSaver.WriteImage(image, path);
            File.WriteAllText(path + ".txt", $"{source}{details}{Environment.NewLine}{exception}");
        }
    }
}
