// Stand-in for the SciencesAppsShared auto-function framework: an auto function that is prepared, started on a
// worker thread, paused/resumed and stopped, publishing its state and images.
using System;
using Rendario.Applications.Common.Tasks;

namespace Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.AutoFunctions
{
    public interface IAutoFunction
    {
        event EventHandler<TaskExecutionStatus> StateChanged;
        event EventHandler<CommunicateImageEventArgs> ImageAvailable;

        string Name { get; }
        bool IsPausable { get; }
        Exception Error { get; }

        void Prepare();
        void Start();
        void Resume();
        void Stop();
    }
}
