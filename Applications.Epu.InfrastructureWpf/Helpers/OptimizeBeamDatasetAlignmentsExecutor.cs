using System;
using System.Threading.Tasks;
using Applications.Epu.InfrastructureWpf.Constants;
using Rendario.Applications.Common.Logging;
using Rendario.Applications.Common.Services;
using Rendario.Applications.Common.Types;
using Rendario.SharedObjects;
using Applications.SciencesAppsShared.Types;
using Applications.SciencesAppsShared.Types.Helpers;
using Applications.SciencesAppsShared.InfrastructureWpf.Annotations;
using Applications.SciencesAppsShared.InfrastructureWpf.Utils;
using ToolReadiness.Client.Interfaces;
using ToolReadiness.Shared.Models;
using ToolReadiness.Shared.Models.ServerSentEvents.Dto;

namespace Applications.Epu.InfrastructureWpf.Helpers
{
    /// <summary>
    /// OptimizeBeamDatasetAlignmentsExecutor.
    /// </summary>
    public sealed class OptimizeBeamDatasetAlignmentsExecutor : IOptimizeBeamDatasetAlignmentsExecutor
    {
        /// <summary>
        /// The message source tool readiness
        /// </summary>
        private const string MessageSourceToolReadiness = "ToolReadiness";

        /// <summary>
        /// The logger
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private static readonly LogMessage Log = new LogMessage(nameof(OptimizeBeamDatasetAlignmentsExecutor),
            typeof(OptimizeBeamDatasetAlignmentsExecutor));

        /// <summary>
        /// The status update service.
        /// </summary>
        private readonly IStatusUpdateService statusUpdateService;

        /// <summary>
        /// The tool readiness client.
        /// </summary>
        private IToolReadinessClient toolReadinessClient;

        /// <summary>
        /// Initializes a new instance of <see cref="OptimizeBeamDatasetAlignmentsExecutor"/> class.
        /// </summary>
        /// <param name="toolReadinessClient">The tool readiness client.</param>
        /// <param name="statusUpdateService">The status update service.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="toolReadinessClient"/> is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="statusUpdateService"/> is null.</exception>
        public OptimizeBeamDatasetAlignmentsExecutor(
            [NotNull] IStatusUpdateService statusUpdateService,
            [NotNull] IToolReadinessClient toolReadinessClient)
        {
            Guard.ArgumentNotNull(statusUpdateService, nameof(statusUpdateService));
            Guard.ArgumentNotNull(toolReadinessClient, nameof(toolReadinessClient));

            this.statusUpdateService = statusUpdateService;
            this.toolReadinessClient = toolReadinessClient;
        }

        /// <summary>
        /// Executes the dataset alignments.
        /// </summary>
        /// <param name="vacuumStagePosition">The vacuum stage position standby location (for autoloaders).</param>
        /// <param name="sacrificialArea">The sacrificial area standby location (for cryo setups).</param>
        /// <returns>The Dataset alignment execution status</returns>
        public async Task<AlignmentExecutionStatus> ExecuteDatasetAlignmentsAsync(
            StagePosition? vacuumStagePosition, StagePosition? sacrificialArea)
        {
            // Handlers are attached only for the length of one run, so progress messages reach the
            // status service while it runs.
            SubscribeToEvents();

            AlignmentExecutionStatus alignmentExecutionStatus;
            // Every exception, including a cancelled wait, becomes Error. The method therefore
            // never throws, and UnsubscribeFromEvents always runs.
            try
            {
                // Column valves are never asked to stay open here: the flag is always false.
                var inputParameters = BuildInputParameters(false, vacuumStagePosition, sacrificialArea);
                Log.Developer2.Information(
                    $"Execute dataset alignments with input parameters: {inputParameters}");
                var alignmentRequestId = await toolReadinessClient.RequestNewAlignmentAsync(OptimizeBeamConstants.DatasetAlignmentsApplicationName, inputParameters);
                // Waits for the request created above, identified by its id.
                alignmentExecutionStatus = await toolReadinessClient.WaitForAlignmentCompletionAsync(alignmentRequestId);
            }
            catch (Exception ex)
            {
                Log.Developer2.Error($"Dataset alignments' execution failed: {ex.Message}");
                alignmentExecutionStatus = AlignmentExecutionStatus.Error;
            }

            // Reached after both success and a caught failure, so handlers never outlive the run.
            UnsubscribeFromEvents();

            return alignmentExecutionStatus;
        }

        /// <summary>
        /// Building input parameters
        /// </summary>
        /// <param name="leaveColumnValvesOpen">The leave column valves open.</param>
        /// <param name="vacuumPosition">The vacuum position.</param>
        /// <param name="sacrificialArea">The sacrificial area (site position).</param>
        /// <returns>The input parameters</returns>
        private InputParameters BuildInputParameters(bool leaveColumnValvesOpen, StagePosition? vacuumPosition, StagePosition? sacrificialArea)
        {
            // A null position leaves the matching property unset, so the service receives no
            // position for it.
            var inputParameters = new InputParameters
            {
                LeaveColumnValvesOpen = leaveColumnValvesOpen
            };

            if (vacuumPosition != null)
            {
                // Copies each axis into the client's Position type.
                inputParameters.VacuumPosition = new Position()
                {
                    X = vacuumPosition?.X,
                    Y = vacuumPosition?.Y,
                    Z = vacuumPosition?.Z,
                    A = vacuumPosition?.A,
                    B = vacuumPosition?.B
                };
            }

            if (sacrificialArea != null)
            {
                inputParameters.SitePosition = new Position()
                {
                    X = sacrificialArea?.X,
                    Y = sacrificialArea?.Y,
                    Z = sacrificialArea?.Z,
                    A = sacrificialArea?.A,
                    B = sacrificialArea?.B
                };
            }

            return inputParameters;
        }

        /// <summary>
        /// Cancels the execution of current alignment.
        /// </summary>
        public void CancelAlignmentExecution()
        {
            Log.Developer2.Information("Cancel dataset alignments execution.");
            // Returns before cancelling completes. A fault is passed to the status service as an
            // error rather than thrown.
            toolReadinessClient.CancelAlignmentAsync()
                .HandleFaulted(ex => statusUpdateService.ReportError($"Cancel dataset alignments execution failed: {ex.Message}"));
        }

        /// <summary>
        /// To check if Vacuum Position will be requested
        /// </summary>
        /// <returns>Is Vacuum Position Requested</returns>
        public bool IsVacuumPositionRequested()
        {
            // Fallback when the client gives no answer: true unless IsTundraSystem is true.
            var isVacuumPositionRequested = !MicroscopeServiceHelpers.IsTundraSystem();
            try
            {
                var isHolePositionRequiredTask = toolReadinessClient.IsHolePositionRequired();

                // A null task keeps the fallback.
                if (isHolePositionRequiredTask != null)
                {
                    // Result blocks the calling thread until the client answers. A fault there is
                    // caught below and keeps the fallback.
                    isVacuumPositionRequested = isHolePositionRequiredTask.Result.Required;
                }
            }
            catch (Exception ex)
            {
                Log.Developer2.Information("Unable to retrieve if hole position is required.", ex);
            }

            return isVacuumPositionRequested;
        }

        /// <summary>
        /// Handles the OnModuleComplete event of the ToolReadinessClient control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The ModuleCompleteEventDto instance containing the event data.</param>
        private void ToolReadinessClient_OnModuleComplete(object sender, ModuleCompleteEventDto e)
        {
            // Events without a display name are ignored, since the message would have no subject.
            if (e == null || string.IsNullOrEmpty(e.ModuleDisplayName))
            {
                return;
            }

            if (!e.Success)
            {
                statusUpdateService.ReportError($"{e.ModuleDisplayName} completed with errors, {e.ErrorMessage}");
            }
            else
            {
                statusUpdateService.ReportStatus($"{e.ModuleDisplayName} completed successfully.");
            }
        }

        /// <summary>
        /// Handles the AlignmentProgressChanged event of the ToolReadinessClient control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The AlignmentProgressEventDto instance containing the event data.</param>
        private void ToolReadinessClient_AlignmentProgressChanged(object sender, AlignmentProgressEventDto e)
        {
            // Shows only messages from the tool readiness source that carry both a module name and
            // text.
            if (e == null || string.IsNullOrEmpty(e.ModuleName) || string.IsNullOrEmpty(e.Message) || !e.Source.Equals(MessageSourceToolReadiness))
            {
                return;
            }

            var message = $"{e.ModuleName}: {e.Message}";

            switch (e.Level)
            {
                // Warnings are shown as status, not as errors.
                case ProgressMessageLevel.Status:
                case ProgressMessageLevel.Warning:
                    statusUpdateService.ReportStatus(message);
                    break;
                case ProgressMessageLevel.Error:
                    statusUpdateService.ReportError(message);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Subscribes to events.
        /// </summary>
        private void SubscribeToEvents()
        {
            // Subscribe and unsubscribe must stay paired. A second subscribe would report each
            // message twice.
            toolReadinessClient.AlignmentProgressChanged += ToolReadinessClient_AlignmentProgressChanged;
            toolReadinessClient.OnModuleComplete += ToolReadinessClient_OnModuleComplete;
        }

        /// <summary>
        /// Unsubscribes from events.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            toolReadinessClient.AlignmentProgressChanged -= ToolReadinessClient_AlignmentProgressChanged;
            toolReadinessClient.OnModuleComplete -= ToolReadinessClient_OnModuleComplete;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only drops the reference. The client is not disposed here; the module that creates
            // it disposes it.
            toolReadinessClient = null;
        }
    }
}
