/*
 * Ties an optional enterable task to this image view model's activation: becoming active registers
 * subclass handlers, enters the task and raises TaskEnterCompleted after entering finishes, while
 * becoming inactive exits it. Activation changes are ignored while the startup manager is
 * initializing or when no task was given. A task reload registers the handlers again.
 */
using System;
using Applications.Epu.UserInterfaceWpf.Models;
using Applications.Epu.UserInterfaceWpf.Utility;
using Applications.SciencesAppsShared.InfrastructureWpf.Annotations;
using Applications.SciencesAppsShared.InfrastructureWpf.Behaviors;
using Applications.SciencesAppsShared.InfrastructureWpf.Utils;
using Applications.SciencesAppsShared.InfrastructureWpf.ViewModels;
using Rendario.Applications.Common.Types;
using Prism.Commands;

namespace Applications.Epu.UserInterfaceWpf.ViewModels
{
    public abstract class EpuTaskViewModelBaseWithImage<T> : ActiveAwareViewModelBaseWithImage, IEpuTaskViewModel
    {
        private readonly IEnterableTask<T> task;
        private readonly IStartupManager startupManager;

        protected EpuTaskViewModelBaseWithImage(IEnterableTask<T> task, [NotNull] IStartupManager startupManager, [NotNull] IImageExporter imageExporter) : base(imageExporter)
        {
            Guard.ArgumentNotNull(startupManager, nameof(startupManager));
            Guard.ArgumentNotNull(imageExporter, nameof(imageExporter));

            this.task = task;
            this.startupManager = startupManager;

            if (this.task != null)
            {
                // IsRunning is true only while the task reports Lock; any other lock state clears
                // it.
                task.NavigationLockUpdated += (sender, e) => IsRunning = e == NavigationLockState.Lock;
                this.task.TaskReloaded += Task_TaskReloaded;
            }

            // Running this command re-evaluates CanExecute of all base commands.
            DataLoadedCommand = new DelegateCommand(RaiseCanExecuteChangedForAllBaseCommands);
        }

        public DelegateCommand DataLoadedCommand { get; }

        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event EventHandler TaskEnterCompleted = (a, b) => { };

        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();

            if (startupManager.IsInitializing)
            {
                return;
            }

            if (task == null)
            {
                return;
            }

            if (IsActive)
            {
                RegisterActivationHandlers(task);

                // ReSharper disable once MethodSupportsCancellation
                task.Enter().HandleFaulted(null).ContinueWith((x) => TaskEnterCompleted(this, EventArgs.Empty));
            }
            else
            {
                task.Exit();
            }
        }

        /// <summary>
        /// Called on each activation and on each reload, so implementations may run more than once
        /// for the same task.
        /// </summary>
        protected abstract void RegisterActivationHandlers(IEnterableTask<T> task);

        private void Task_TaskReloaded(object sender, EventArgs e)
        {
            RegisterActivationHandlers(task);
        }
    }
}
