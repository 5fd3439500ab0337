// Stand-in for the SciencesAppsShared tasks library: copies the demo camera's gain reference file into DestinationDirectory.
using System.IO;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.Tasks
{
    public class CopyGainReferenceTask : ICopyGainReferenceTask
    {
        private readonly Camera camera;

        public CopyGainReferenceTask(Camera camera)
        {
            this.camera = camera;
        }

        public MicroscopeImage Image { get; set; }

        public string DestinationDirectory { get; set; }

        public void Execute()
        {
            var source = camera.GainReferenceFilePath;
            Directory.CreateDirectory(DestinationDirectory);
            File.Copy(source, Path.Combine(DestinationDirectory, Path.GetFileName(source)), true);
        }
    }
}
