// Stand-in for the SciencesAppsShared auto-function UI framework: what an auto function's screen asks of its task,
// whatever the auto function.
using System;

namespace Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models
{
    public interface IAutoFunctionTask
    {
        event Action<AutoFunctionTaskState, AutoFunctionTaskState> StateChanged;

        bool CanStart { get; }
        bool CanResume { get; }
        bool CanStop { get; }

        void Start();
        void Resume();
        void Stop();
    }
}
