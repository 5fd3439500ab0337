// Stand-in for the SciencesAppsShared auto-function UI framework: the screen-side task of an auto function. It starts,
// resumes and stops the auto function, follows its state (Running, Pausing; Stopping once a stop is asked; Completed
// when it ends) and hands each image it publishes on, on the thread that created the task (the UI thread in the program).
using System;
using System.ComponentModel;
using System.Threading;
using Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.AutoFunctions;
using Rendario.Applications.Common.Tasks;

namespace Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models
{
    public abstract class AutoFunctionTask<TAutoFunction, TSettings, TFilterSettings> : IAutoFunctionTask, INotifyPropertyChanged
        where TAutoFunction : IAutoFunction
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        protected AutoFunctionTask(TAutoFunction autoFunction, IAutoFunctionTaskController autoFunctionTaskController,
            IModuleConfigurationService<TSettings> settingsService, IModuleConfigurationService<TFilterSettings> filterSettingsService,
            IAutoFunctionsHelper autoFunctionsHelper)
        {
            AutoFunction = autoFunction;
            AutoFunction.ImageAvailable += (s, e) => OnContextThread(() => ImageAvailable(s, e));
            AutoFunction.StateChanged += (s, status) => OnContextThread(() => SetState(ToState(status)));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<AutoFunctionTaskState, AutoFunctionTaskState> StateChanged;

        public TAutoFunction AutoFunction { get; }
        public AutoFunctionTaskState State { get; private set; }

        public virtual bool CanStart => State == AutoFunctionTaskState.NotStarted || State == AutoFunctionTaskState.Completed;
        public virtual bool CanResume => State == AutoFunctionTaskState.Pausing;
        public abstract bool CanStop { get; }

        public void Start()
        {
            var oldState = State;
            SetState(AutoFunctionTaskState.Running);
            try
            {
                AutoFunction.Start();
            }
            catch
            {
                SetState(oldState);
                throw;
            }

            AutoFunctionStarted(this, EventArgs.Empty);
        }

        public virtual void Resume() => AutoFunction.Resume();

        public void Stop()
        {
            SetState(AutoFunctionTaskState.Stopping);
            AutoFunction.Stop();
        }

        protected abstract void ImageAvailable(object sender, CommunicateImageEventArgs e);
        protected abstract void AutoFunctionStarted(object sender, EventArgs e);
        protected abstract void OnAutoFunctionStateChanged(AutoFunctionTaskState oldState, AutoFunctionTaskState newState);

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private static AutoFunctionTaskState ToState(TaskExecutionStatus status)
        {
            switch (status)
            {
                case TaskExecutionStatus.Ready: return AutoFunctionTaskState.NotStarted;
                case TaskExecutionStatus.Running: return AutoFunctionTaskState.Running;
                case TaskExecutionStatus.Paused: return AutoFunctionTaskState.Pausing;
                default: return AutoFunctionTaskState.Completed;
            }
        }

        private void SetState(AutoFunctionTaskState newState)
        {
            var oldState = State;
            if (oldState == newState)
            {
                return;
            }

            State = newState;
            OnPropertyChanged(nameof(State));
            OnAutoFunctionStateChanged(oldState, newState);
            StateChanged?.Invoke(oldState, newState);
        }

        private void OnContextThread(Action action)
        {
            if (context == null)
            {
                action();
            }
            else
            {
                context.Send(_ => action(), null);
            }
        }
    }
}
