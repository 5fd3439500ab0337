// Stand-in for the SciencesAppsShared auto-function framework: an auto function that is started on a
// worker thread, resumed and stopped, publishing its state and images.
using System;
using Rendario.Applications.Common.Tasks;

namespace Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.AutoFunctions
{
    public interface IAutoFunction
    {
        event EventHandler<TaskExecutionStatus> StateChanged;
        event EventHandler<CommunicateImageEventArgs> ImageAvailable;

        void Start();
        void Resume();
        void Stop();
    }
}
