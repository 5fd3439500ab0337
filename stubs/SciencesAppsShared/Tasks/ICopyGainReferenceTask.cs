// Stand-in for the SciencesAppsShared tasks library: copies the camera's gain reference next to the acquired data.
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.Tasks
{
    public interface ICopyGainReferenceTask
    {
        MicroscopeImage Image { set; }

        string DestinationDirectory { set; }

        void Execute();
    }
}
