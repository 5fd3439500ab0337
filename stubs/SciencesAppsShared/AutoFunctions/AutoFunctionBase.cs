// Stand-in for the SciencesAppsShared auto-function framework: runs the auto function's task on a worker thread
// while holding the instrument lock, and publishes the task's states and images.
using System;
using System.Threading;
using Applications.SciencesAppsShared.HealthMonitoring.Events;
using Rendario.Applications.Common.Services;
using Rendario.Applications.Common.Tasks;

namespace Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.AutoFunctions
{
    public abstract class AutoFunctionBase<TTask> : IAutoFunction
        where TTask : ControllableCompositeTask
    {
        private object _lockToken;

        protected AutoFunctionBase(IInstrumentLockService instrumentLockService, IStatusUpdateService statusUpdateService,
            IHealthMonitorPreparationEvents healthMonitorPreparationEvents)
        {
            InstrumentLockService = instrumentLockService;
            StatusUpdateService = statusUpdateService;
        }

        public event EventHandler<TaskExecutionStatus> StateChanged;
        public event EventHandler<CommunicateImageEventArgs> ImageAvailable;

        public string Name { get; protected set; }
        public bool IsPausable { get; protected set; }
        public TTask Task { get; protected set; }

        private IInstrumentLockService InstrumentLockService { get; }
        private IStatusUpdateService StatusUpdateService { get; }

        public abstract void Prepare();

        public void Start()
        {
            Prepare();
            var task = Task;
            task.ResetStop();
            _lockToken = InstrumentLockService.Lock(Name);
            task.ExecutionStatusChanged += OnTaskStatusChanged;
            new Thread(() => Run(task)) { IsBackground = true, Name = Name }.Start();
        }

        public void Resume() => Task?.Resume();

        public void Stop() => Task?.Stop();

        protected void OnNewImageAvailable(object sender, CommunicateImageEventArgs e) => ImageAvailable?.Invoke(this, e);

        private void Run(TTask task)
        {
            try
            {
                task.Execute();
            }
            catch (TaskStoppedException)
            {
            }
            catch (Exception ex)
            {
                StatusUpdateService.ReportError($"{Name}: {ex.Message}");
            }
            finally
            {
                task.ExecutionStatusChanged -= OnTaskStatusChanged;
                InstrumentLockService.Unlock(ref _lockToken);
            }

            StateChanged?.Invoke(this, task.ExecutionStatus);
        }

        private void OnTaskStatusChanged(object sender, TaskExecutionStatus status)
        {
            if (status == TaskExecutionStatus.Running || status == TaskExecutionStatus.Paused)
            {
                StateChanged?.Invoke(this, status);
            }
        }
    }
}
