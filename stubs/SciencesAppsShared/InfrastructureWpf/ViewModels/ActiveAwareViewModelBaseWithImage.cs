// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's ActiveAwareViewModelBaseWithImage: the base of a
// task view model that shows an image and knows whether its screen is the active one and whether its task runs.
using System;
using Applications.SciencesAppsShared.InfrastructureWpf.Utils;
using Prism.Mvvm;

namespace Applications.SciencesAppsShared.InfrastructureWpf.ViewModels
{
    public abstract class ActiveAwareViewModelBaseWithImage : BindableBase, IDisposable
    {
        private bool isActive;
        private bool isRunning;

        protected ActiveAwareViewModelBaseWithImage(IImageExporter imageExporter)
        {
        }

        public bool IsActive
        {
            get => isActive;
            set => SetProperty(ref isActive, value, OnIsActiveChanged);
        }

        public bool IsRunning
        {
            get => isRunning;
            set => SetProperty(ref isRunning, value);
        }

        /// <summary>Re-asks the commands of this base whether they may run; the base holds none here, derived view models add theirs.</summary>
        public virtual void RaiseCanExecuteChangedForAllBaseCommands()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void OnIsActiveChanged()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
