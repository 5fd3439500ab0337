/*
 * Runs beam optimization as an OptimizeBeamTask under AutoFunctionBase. The constructor stores its
 * dependencies only so that Prepare can pass all of them to the task. Prepare builds the task once
 * and relays the task's stop-ability and vacuum-position events to this class's own events.
 * Resume, cancel and the vacuum pixel position are delegated to the base class or to the task.
 * Prepare must run before SetVacuumPixelPosition, because Task is unset until then.
 */
using System;
using System.Windows;
using Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.AutoFunctions;
using Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Tasks;
using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.AtlasImport;
using Applications.SciencesAppsShared.HealthMonitoring.Events;
using Applications.SciencesAppsShared.RuntimeChecks.BusinessLogic.Interfaces;
using Applications.SciencesAppsShared.Types.AtlasAlignment;
using Applications.SciencesAppsShared.Types.Helpers;
using Applications.SciencesAppsShared.Types.MicroscopeConfig;
using Applications.SciencesAppsShared.Types.Services;
using Rendario.Applications.Common.CalibrationsAccess;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Services;
using Rendario.Applications.Common.Tasks;
using Applications.Epu.InfrastructureWpf.Helpers;
using TemApp.Core.Utilities.Extensions;

namespace Applications.Epu.AutoFunctions.BusinessLogic;

public class OptimizeBeamAutoFunction : AutoFunctionBase<OptimizeBeamTask>, IOptimizeBeamAutoFunction
{
    public OptimizeBeamAutoFunction(
        IInstrumentLockService instrumentLockService,
        IStatusUpdateService statusUpdateService,
        IHealthMonitorPreparationEvents healthMonitorPreparationEvents,
        IOptimizeBeamDatasetAlignmentsExecutor optimizeBeamDatasetAlignmentsExecutor,
        IOpticsSettingsService opticsSettingsService,
        IObjectiveApertureSelection objectiveApertureSelection,
        IObjectiveApertureAccessor objectiveApertureAccessor,
        IObjectiveApertureOperatorFactory objectiveApertureOperatorFactory,
        IMicroscopeConfigRepository microscopeConfigRepository,
        ITaskExecutionService taskExecutionService,
        IAutomateColumnValvesService automateColumnValvesService,
        ITaskFactory tacAfTaskFactory,
        IAcquireImageTaskFactory acquireImageTaskFactory,
        IAtlasImportService atlasImportService,
        ICalibrationService calibrationService,
        IAlignmentTransformationApplier alignmentTransformationApplier,
        IStagePositionTracker stagePositionTracker,
        IRuntimeChecksManager runtimeChecksManager,
        IConfigHelper configHelper)
        : base(instrumentLockService, statusUpdateService, healthMonitorPreparationEvents)
    {
        // Most dependencies go through ThrowWhenNull. The aperture accessor and the config helper
        // are stored unchecked and are only handed on to the task.
        CalibrationService = calibrationService.ThrowWhenNull(nameof(calibrationService));
        AtlasImportService = atlasImportService.ThrowWhenNull(nameof(atlasImportService));
        ObjectiveApertureOperatorFactory = objectiveApertureOperatorFactory.ThrowWhenNull(nameof(objectiveApertureOperatorFactory));
        ObjectiveApertureAccessor = objectiveApertureAccessor;
        ConfigHelper = configHelper;
        AlignmentTransformationApplier = alignmentTransformationApplier.ThrowWhenNull(nameof(alignmentTransformationApplier));
        ObjectiveApertureSelection = objectiveApertureSelection.ThrowWhenNull(nameof(objectiveApertureSelection));
        // The status service is also passed to the base constructor and is kept here again so it
        // can be given to the task.
        StatusUpdateService = statusUpdateService.ThrowWhenNull(nameof(statusUpdateService));
        OpticsSettingsService = opticsSettingsService.ThrowWhenNull(nameof(opticsSettingsService));
        OptimizeBeamDatasetAlignmentsExecutor = optimizeBeamDatasetAlignmentsExecutor.ThrowWhenNull(nameof(optimizeBeamDatasetAlignmentsExecutor));
        MicroscopeConfigRepository = microscopeConfigRepository.ThrowWhenNull(nameof(microscopeConfigRepository));
        AcquireImageTaskFactory = acquireImageTaskFactory.ThrowWhenNull(nameof(acquireImageTaskFactory));
        AutomateColumnValvesService = automateColumnValvesService.ThrowWhenNull(nameof(automateColumnValvesService));
        TaskExecutionService = taskExecutionService.ThrowWhenNull(nameof(taskExecutionService));
        TaskFactory = tacAfTaskFactory.ThrowWhenNull(nameof(tacAfTaskFactory));
        StagePositionTracker = stagePositionTracker.ThrowWhenNull(nameof(stagePositionTracker));
        RuntimeChecksManager = runtimeChecksManager.ThrowWhenNull(nameof(runtimeChecksManager));

        Name = "Optimize Beam";
        // Tells the base class that this function cannot be paused.
        IsPausable = false;
    }

    private ICalibrationService CalibrationService { get; }
    private IAtlasImportService AtlasImportService { get; }
    private IObjectiveApertureOperatorFactory ObjectiveApertureOperatorFactory { get; }
    private IObjectiveApertureAccessor ObjectiveApertureAccessor { get; }
    private IConfigHelper ConfigHelper { get; }
    private IAlignmentTransformationApplier AlignmentTransformationApplier { get; }
    private IObjectiveApertureSelection ObjectiveApertureSelection { get; }
    private IStatusUpdateService StatusUpdateService { get; }
    private IOpticsSettingsService OpticsSettingsService { get; }
    private IOptimizeBeamDatasetAlignmentsExecutor OptimizeBeamDatasetAlignmentsExecutor { get; }
    private IMicroscopeConfigRepository MicroscopeConfigRepository { get; }
    private IAcquireImageTaskFactory AcquireImageTaskFactory { get; }
    private IAutomateColumnValvesService AutomateColumnValvesService { get; }
    private ITaskExecutionService TaskExecutionService { get; }
    private ITaskFactory TaskFactory { get; }
    private IStagePositionTracker StagePositionTracker { get; }
    private IRuntimeChecksManager RuntimeChecksManager { get; }

    /// <summary>
    /// Raised with the task's running flag, and the sender is the task rather than this function.
    /// </summary>
    public event EventHandler<bool> CanStopChanged;

    /// <summary>
    /// Relayed from the task with the task as sender, and later cleared by
    /// StopRequestingVacuumPosition.
    /// </summary>
    public event EventHandler StartRequestingVacuumPosition;

    public event EventHandler StopRequestingVacuumPosition;

    public override void Prepare()
    {
        // A second Prepare keeps the existing task and its subscriptions, so handlers are never
        // attached twice.
        if (Task != null)
        {
            return;
        }

        // The task receives all seventeen stored dependencies, in this exact order of constructor
        // parameters.
        Task = new OptimizeBeamTask(OptimizeBeamDatasetAlignmentsExecutor, OpticsSettingsService, StatusUpdateService, ObjectiveApertureAccessor,
            ObjectiveApertureSelection, ObjectiveApertureOperatorFactory,
            MicroscopeConfigRepository, TaskExecutionService, AutomateColumnValvesService, TaskFactory, AcquireImageTaskFactory, AtlasImportService, CalibrationService,
            AlignmentTransformationApplier, StagePositionTracker, RuntimeChecksManager, ConfigHelper);

        // Images produced by the task are routed through the base class's OnNewImageAvailable
        // handler.
        Task.NewImageAvailable += OnNewImageAvailable;
        Task.CanStopChanged += OnCanStopChanged;
        // The lambdas read the outer event each time they run, so subscribers added after Prepare
        // still receive it, and having no subscribers is harmless.
        Task.StartRequestingVacuumPosition += (sender, args) => { StartRequestingVacuumPosition?.Invoke(sender, args); };
        Task.StopRequestingVacuumPosition += (sender, args) => { StopRequestingVacuumPosition?.Invoke(sender, args); };
    }

    public void ResumeOptimizeBeam()
    {
        // Delegates to the base class Resume, which acts on the prepared task.
        Resume();
    }

    public void CancelOptimizeBeam()
    {
        // Cancel maps onto the base class Stop, so cancelling follows the same path as any other
        // auto function stop.
        Stop();
    }

    public void SetVacuumPixelPosition(Point? point)
    {
        // A null point is passed to the task unchanged. Calling this before Prepare throws,
        // because Task is still null.
        Task.SetVacuumPixelPosition(point);
    }

    private void OnCanStopChanged(object sender, bool running)
    {
        // The null-conditional invoke allows the event to have no listeners, and the task's sender
        // is kept.
        CanStopChanged?.Invoke(sender, running);
    }
}
