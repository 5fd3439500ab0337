using System;
using Applications.SciencesAppsShared.InfrastructureWpf.UnityExtensions;
using Prism.Modularity;
using ToolReadiness.Client;
using Applications.Epu.InfrastructureWpf.Helpers;
using TemApp.Core.Utilities.Dispose;
using Applications.SciencesAppsShared.Infrastructure.Common;
using Unity.Injection;
using Rendario.Applications.Common.Services;

namespace Applications.Epu.InfrastructureWpf
{
    /// <summary>
    /// Epu Optimize Beam module
    /// </summary>
    public class EpuOptimizeBeamModule : DisposableObjectBase, IModule
    {
        /// <summary>
        /// The container
        /// </summary>
        private readonly IUnityContainerProxy container;

        /// <summary>
        /// Tool Readiness client
        /// </summary>
        private ToolReadinessClient toolReadinessClient;

        /// <summary>
        /// Initializes a new instance of <see cref="EpuOptimizeBeamModule"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <exception cref="ArgumentNullException">Thrown when 'container' is null.</exception>
        public EpuOptimizeBeamModule(IUnityContainerProxy container)
        {
            // A null container fails here at construction rather than later in Initialize.
            this.container = container ?? throw new ArgumentNullException(nameof(container));
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Offline implementations need no client, so toolReadinessClient stays null in this
            // mode.
            if (OfflineApplicationHelper.IsOffline())
            {
                RegisterOfflineFactoriesAndServices();
                return;
            }

            RegisterOnlineFactoriesAndServices();
        }

        /// <summary>
        /// Registers factories and services when working in online mode.
        /// </summary>
        private void RegisterOnlineFactoriesAndServices()
        {
            // One client is created and shared by both registrations. This module owns it and
            // disposes it in Dispose.
            toolReadinessClient = new ToolReadinessClient();

            // A null name makes these the default registrations. The executor's arguments follow
            // its constructor order: status service first, then client.
            container
                .RegisterType<IToolReadinessAvailabilityService, ToolReadinessAvailabilityService>(
                    null,
                    new InjectionConstructor(toolReadinessClient))
                .RegisterType<IOptimizeBeamDatasetAlignmentsExecutor, OptimizeBeamDatasetAlignmentsExecutor>(null,
                    new InjectionConstructor(
                        new ResolvedParameter<IStatusUpdateService>(),
                        toolReadinessClient));
        }

        /// <summary>
        /// Registers factories and services when working in offline mode.
        /// </summary>
        private void RegisterOfflineFactoriesAndServices()
        {
            // Registered without a client. These types are built by the container's normal
            // resolution.
            container
                .RegisterType<IToolReadinessAvailabilityService, ToolReadinessAvailabilityServiceOffline>(null)
                .RegisterType<IOptimizeBeamDatasetAlignmentsExecutor, OptimizeBeamDatasetAlignmentsExecutorOffline
                >(null);
        }

        /// <summary>
        /// Releases the unmanaged resources that are used by the object and, optionally, releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // A second Dispose does nothing.
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Null in offline mode, where no client is created.
                toolReadinessClient?.Dispose();
                toolReadinessClient = null;
            }

            base.Dispose(disposing);
        }
    }
}
