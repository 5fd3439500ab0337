using Applications.Epu.Datamodel;
using Applications.Epu.UserInterfaceWpf.Models;
using Applications.Epu.UserInterfaceWpf.Utility;
using Applications.Epu.UseCases;
using Applications.SciencesAppsShared.InfrastructureWpf.Annotations;
using Applications.SciencesAppsShared.InfrastructureWpf.Behaviors;
using Applications.SciencesAppsShared.InfrastructureWpf.Utils;
using Applications.SciencesAppsShared.InfrastructureWpf.ViewModels;
using Applications.SciencesAppsShared.Types;
using Rendario.Applications.Common.Types;

namespace Applications.Epu.UserInterfaceWpf.ViewModels
{
    /// <summary>
    ///     Base class for a task view model which depends on something and therefor may not be available. For example:
    ///     AcquisitionTargetDefinition depends on AreaOfInterestDefinition, which means, the AtD task is not available
    ///     unless an AoI is defined. 
    /// </summary>
    /// <typeparam name="T">The viewmodel content type.</typeparam>
    public abstract class DependentTaskViewModelBaseWithImage<T> : EpuTaskViewModelBaseWithImage<T>, IOptionalAware
    {
        private bool isAvailable;

        /// <summary>
        /// Initializes a new instance of the <see cref="DependentTaskViewModelBaseWithImage{T}"/> class.
        /// </summary>
        /// <param name="epuDataService">The <see cref="IEpuDataService"/>, whos data is changed by this task.</param>
        /// <param name="sessionDataSyncService">Offer access to sessions.</param>
        /// <param name="task">The enterable task this viewmodel is for.</param>
        /// <param name="startupManager"><see cref="IStartupManager"/></param>
        /// <param name="imageExporter">Exports the shown image.</param>
        protected DependentTaskViewModelBaseWithImage([NotNull] IEpuDataService epuDataService, [NotNull] ISessionDataSyncService sessionDataSyncService, [CanBeNull] IEnterableTask<T> task, [NotNull] IStartupManager startupManager, [NotNull] IImageExporter imageExporter)
            : base(task, startupManager, imageExporter)
        {
            Guard.ArgumentNotNull(epuDataService, nameof(epuDataService));
            Guard.ArgumentNotNull(sessionDataSyncService, nameof(sessionDataSyncService));

            EpuDataService = epuDataService;

            // Availability is recomputed on every store or change of session data. The service's
            // events hold these lambdas, and through them this view model.
            sessionDataSyncService.SessionDataStored += (s, e) => UpdateIsAvailable();
            sessionDataSyncService.SessionDataChanged += (s, e) => UpdateIsAvailable();

            // This first check runs inside the base constructor, before any derived constructor
            // body has run. IsAvailableInternal therefore sees derived fields still unset at this
            // point.
            UpdateIsAvailable();
        }

        /// <summary>
        /// Gets a value indicating whether this task viewmodel is available for the user or not.
        /// </summary>
        public bool IsAvailable
        {
            get { return isAvailable; }
            set { SetProperty(ref isAvailable, value); }
        }

        protected IEpuDataService EpuDataService { get; }

        /// <summary>
        /// Determines if the task viewmodel with its task is available or not.
        /// </summary>
        /// <returns>If <c>true</c> the viewmodel with its task is available.</returns>
        protected abstract bool IsAvailableInternal();

        /// <summary>
        /// Setting IsAvailable raises PropertyChanged through SetProperty, so bound views follow
        /// every recheck.
        /// </summary>
        private void UpdateIsAvailable()
        {
            // The check short-circuits. Without a current session, IsAvailableInternal is not
            // called and the task is unavailable.
            IsAvailable = EpuDataService.CurrentSession != null && IsAvailableInternal();
        }
    }
}
