// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's BusyLockAwareDelegateCommand<T>: a command with a
// parameter that cannot run while the busy controller is busy, and is re-asked whenever that changes.
using System;
using Applications.SciencesAppsShared.InfrastructureWpf.Controller.BusyStatus;
using Prism.Commands;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Commands
{
    public class BusyLockAwareDelegateCommand<T> : DelegateCommand<T>
    {
        public BusyLockAwareDelegateCommand(Action<T> execute, Func<T, bool> canExecute, IBusyStatusController busyStatusController)
            : base(execute, p => !busyStatusController.IsBusy && canExecute(p))
        {
            busyStatusController.IsBusyChanged += (s, e) => RaiseCanExecuteChanged();
        }
    }
}
