// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's busy controller: tells whether the instrument is busy.
using System;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Controller.BusyStatus
{
    public interface IBusyStatusController
    {
        event EventHandler IsBusyChanged;

        bool IsBusy { get; }
    }
}
