// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's BusyLockAwareDelegateCommand: a command that
// cannot run while the busy controller is busy, and is re-asked whenever that changes.
using System;
using Applications.SciencesAppsShared.InfrastructureWpf.Controller.BusyStatus;
using Prism.Commands;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Commands
{
    public class BusyLockAwareDelegateCommand : DelegateCommand
    {
        public BusyLockAwareDelegateCommand(Action execute, Func<bool> canExecute, IBusyStatusController busyStatusController)
            : base(execute, () => !busyStatusController.IsBusy && canExecute())
        {
            busyStatusController.IsBusyChanged += (s, e) => RaiseCanExecuteChanged();
        }
    }
}
