// Stand-in for Rendario.Applications.Common.Tasks (the maker's task framework): a task made of steps that can be
// paused (blocking until resumed or stopped) and stopped between its steps.
using System;
using System.Threading;

namespace Rendario.Applications.Common.Tasks
{
    public abstract class ControllableCompositeTask
    {
        private readonly ManualResetEventSlim _resumed = new ManualResetEventSlim(true);
        private TaskExecutionStatus _executionStatus;
        private volatile bool _stopRequested;

        public event EventHandler<TaskExecutionStatus> ExecutionStatusChanged;

        public TaskExecutionStatus ExecutionStatus
        {
            get => _executionStatus;
            protected set
            {
                _executionStatus = value;
                ExecutionStatusChanged?.Invoke(this, value);
            }
        }

        /// <summary>Runs the task; ends Completed, or Stopped/Failed with the exception passed on.</summary>
        public void Execute()
        {
            ExecutionStatus = TaskExecutionStatus.Running;
            try
            {
                OnExecute();
                ExecutionStatus = TaskExecutionStatus.Completed;
            }
            catch (TaskStoppedException)
            {
                ExecutionStatus = TaskExecutionStatus.Stopped;
                throw;
            }
            catch (Exception)
            {
                ExecutionStatus = TaskExecutionStatus.Failed;
                throw;
            }
        }

        public void Resume() => _resumed.Set();

        /// <summary>Clears an earlier stop; called before the task's thread starts, so a stop right after the start holds.</summary>
        internal void ResetStop() => _stopRequested = false;

        public virtual void Stop()
        {
            _stopRequested = true;
            _resumed.Set();
        }

        protected abstract void OnExecute();

        protected void Pause()
        {
            _resumed.Reset();
            ExecutionStatus = TaskExecutionStatus.Paused;
            if (!_stopRequested)
            {
                _resumed.Wait();
            }

            if (!_stopRequested)
            {
                ExecutionStatus = TaskExecutionStatus.Running;
            }
        }

        protected void CheckExecutionStatus()
        {
            if (_stopRequested)
            {
                throw new TaskStoppedException();
            }
        }

        protected void ExecuteSubTask(Action subTask)
        {
            CheckExecutionStatus();
            try
            {
                subTask();
            }
            catch (Exception ex) when (!(ex is TaskStoppedException || ex is TaskFailedException))
            {
                throw new TaskFailedException(ex.Message);
            }

            CheckExecutionStatus();
        }
    }
}
