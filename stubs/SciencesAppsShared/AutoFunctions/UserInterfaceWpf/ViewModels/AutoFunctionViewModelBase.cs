// Stand-in for the SciencesAppsShared auto-function UI framework: the view model of an auto function's screen, with
// its start, resume and stop commands (start only while nobody holds the instrument lock); it follows the task's state
// (IsRunning from start to end) and tells when its screen becomes active or inactive.
using System;
using Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models;
using Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Services;
using Applications.SciencesAppsShared.InfrastructureWpf.Utils;
using Applications.SciencesAppsShared.InfrastructureWpf.ViewModels;
using Prism.Commands;
using Rendario.Applications.Common.Services;

namespace Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.ViewModels
{
    public abstract class AutoFunctionViewModelBase<TTask> : ActiveAwareViewModelBaseWithImage
        where TTask : class, IAutoFunctionTask
    {
        private readonly IInstrumentLockService instrumentLockService;

        protected AutoFunctionViewModelBase(TTask autoFunctionTask, IInstrumentLockService instrumentLockService,
            IImageExporter imageExporter, IPresetSelectionViewModel presetSelectionViewModel,
            IAutoFunctionDefaultPresetService autoFunctionDefaultPresetService) : base(imageExporter)
        {
            AutoFunctionTask = autoFunctionTask;
            this.instrumentLockService = instrumentLockService;
            StartCommand = new DelegateCommand(() => AutoFunctionTask.Start(),
                () => AutoFunctionTask.CanStart && !instrumentLockService.IsLocked());
            ResumeCommand = new DelegateCommand(() => AutoFunctionTask.Resume(), () => AutoFunctionTask.CanResume);
            StopCommand = new DelegateCommand(() => AutoFunctionTask.Stop(), () => AutoFunctionTask.CanStop);
            AutoFunctionTask.StateChanged += OnAutoFunctionTaskStateChange;
            instrumentLockService.LockStateChanged += OnLockStateChanged;
        }

        public event EventHandler IsActiveChanged;

        public TTask AutoFunctionTask { get; }
        public DelegateCommand StartCommand { get; }
        public DelegateCommand ResumeCommand { get; }
        public DelegateCommand StopCommand { get; }

        protected virtual void OnAutoFunctionTaskStateChange(AutoFunctionTaskState oldState, AutoFunctionTaskState newState)
        {
            IsRunning = newState != AutoFunctionTaskState.NotStarted && newState != AutoFunctionTaskState.Completed;
            UpdateCommandCanExecutes();
        }

        protected void UpdateCommandCanExecutes()
        {
            StartCommand.RaiseCanExecuteChanged();
            ResumeCommand.RaiseCanExecuteChanged();
            StopCommand.RaiseCanExecuteChanged();
        }

        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                AutoFunctionTask.StateChanged -= OnAutoFunctionTaskStateChange;
                instrumentLockService.LockStateChanged -= OnLockStateChanged;
            }

            base.Dispose(disposing);
        }

        private void OnLockStateChanged(object sender, EventArgs e) => UpdateCommandCanExecutes();
    }
}
