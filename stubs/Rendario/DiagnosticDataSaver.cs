// Stand-in for Rendario.Applications.Common.Tasks (the maker's task library): saves a task run's diagnostic images
// into a folder of its own when the strategy is Always, each as a raw pixel file named with its size and bits.
using System;
using System.IO;
using System.Threading;
using Rendario.Imaging;

namespace Rendario.Applications.Common.Tasks
{
    public class DiagnosticDataSaver : IDisposable
    {
        private static int runs;

        public DiagnosticDataSaver(DiagnosticDataSettings settings, string name)
        {
            if (settings.DiagnosticSaveStrategy == DiagnosticSaveStrategy.Always)
            {
                DiagnosticDataDirectory = Path.Combine(settings.DiagnosticDataDirectory,
                    $"{name}_{DateTime.Now:yyyyMMdd_HHmmss}_{Interlocked.Increment(ref runs)}");
                Directory.CreateDirectory(DiagnosticDataDirectory);
            }
        }

        /// <summary>The folder of this run; null when nothing is saved.</summary>
        public string DiagnosticDataDirectory { get; }

        public void SaveImage(RawImage image, string name)
        {
            if (DiagnosticDataDirectory != null)
            {
                WriteImage(image, Path.Combine(DiagnosticDataDirectory, name));
            }
        }

        public void Dispose()
        {
        }

        internal static void WriteImage(RawImage image, string path)
        {
            var bytes = new byte[Buffer.ByteLength(image.Pixels)];
            Buffer.BlockCopy(image.Pixels, 0, bytes, 0, bytes.Length);
            File.WriteAllBytes($"{path}_{image.Size.Width}x{image.Size.Height}_{image.Bits}bit.raw", bytes);
        }
    }
}
