using System;
using System.Threading;
using System.Threading.Tasks;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Services;
using Rendario.SharedObjects;
using ToolReadiness.Shared.Models;
using TemApp.Core.Utilities.Extensions;

namespace Applications.Epu.InfrastructureWpf.Helpers
{
    /// <summary>
    /// AlignmentExecutor offline implementation.
    /// </summary>
    public sealed class OptimizeBeamDatasetAlignmentsExecutorOffline : IOptimizeBeamDatasetAlignmentsExecutor
    {
        /// <summary>
        /// Gets the status update service.
        /// </summary>
        private IStatusUpdateService StatusUpdateService { get; }

        /// <summary>
        /// Initializes a new instance of <see cref="OptimizeBeamDatasetAlignmentsExecutorOffline"/> class.
        /// </summary>
        /// <param name="statusUpdateService">The status update service.</param>
        /// <exception cref="ArgumentNullException"><paramref name="statusUpdateService"/> is null. </exception>
        public OptimizeBeamDatasetAlignmentsExecutorOffline(IStatusUpdateService statusUpdateService)
        {
            // A null service fails here rather than at the first status report.
            StatusUpdateService = statusUpdateService.ThrowWhenNull(nameof(statusUpdateService));
        }

        /// <summary>
        /// Executes the dataset alignments.
        /// </summary>
        /// <param name="vacuumStagePosition">The vacuum stage position standby location (for autoloaders).</param>
        /// <param name="sacrificialArea">The sacrificial area standby location (for cryo setups).</param>
        /// <returns>The Dataset alignment execution status</returns>
        public Task<AlignmentExecutionStatus> ExecuteDatasetAlignmentsAsync(StagePosition? vacuumStagePosition, StagePosition? sacrificialArea)
        {
            // Runs on a pool thread so the two five-second sleeps, about ten seconds in all, do
            // not block the caller. Both stage positions are ignored here.
            return Task.Run(() =>
            { 
                //Creating some actual Optics for DemoOnly environment.
                var magSeries = OmpFactory.Instrument.Column.Optics.Projection.MagnificationSeries;

                OmpFactory.Instrument.Column.Optics.Projection.MagnificationSeries = MagnificationSeries.Mag2;
                StatusUpdateService.ReportStatus("Optimize beam phase 1");
                Thread.Sleep(TimeSpan.FromSeconds(5));

                OmpFactory.Instrument.Column.Optics.Projection.MagnificationSeries = MagnificationSeries.Mag1;
                StatusUpdateService.ReportStatus("Optimize beam phase 2");
                Thread.Sleep(TimeSpan.FromSeconds(5));

                // Restores the magnification series read before the phases, so the simulated run
                // leaves the optics as it found them.
                OmpFactory.Instrument.Column.Optics.Projection.MagnificationSeries = magSeries;

                StatusUpdateService.ReportStatus("Optimize beam completed");
                // Offline runs always end as Completed; CancelAlignmentExecution does nothing, so
                // no cancelled or failed status is produced.
                return AlignmentExecutionStatus.Completed;
            });
        }

        /// <summary>
        /// Not implemented in the offline mode.
        /// </summary>
        public void CancelAlignmentExecution()
        {
        }

        /// <summary>
        /// Returns if the Vacuum position is requested
        /// </summary>
        public bool IsVacuumPositionRequested()
        {
            // Always true in offline mode, whatever positions are passed in.
            return true;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Do nothing
        }
    }
}
