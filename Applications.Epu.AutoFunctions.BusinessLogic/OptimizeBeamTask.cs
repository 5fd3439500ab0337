/*
 * Runs beam optimization as one controllable composite task made of ordered stages. If the
 * alignment executor asks for a vacuum position, the user first marks it on the atlas image. Then
 * an auto eucentric height by beam tilt sub task runs, a hole image is acquired, and the task
 * pauses while the user moves the stage. After that it sets the objective aperture, switches to
 * relax optics and runs the dataset alignments. The stages share state through properties: the UI
 * writes VacuumPixelPosition during a pause, and AutoEucentricTask is held only while its stage
 * runs so that Stop can reach it. When the alignments end normally, the relax optics before and
 * after are compared and any changed presets are reported.
 */
using System;
using System.Linq;
using System.Windows;
using Applications.Epu.Datamodel;
using Applications.Epu.InfrastructureWpf.Helpers;
using Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Settings;
using Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Tasks;
using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.AtlasImport;
using Applications.SciencesAppsShared.RuntimeChecks.BusinessLogic.Interfaces;
using Applications.SciencesAppsShared.Types;
using Applications.SciencesAppsShared.Types.AtlasAlignment;
using Applications.SciencesAppsShared.Types.Helpers;
using Applications.SciencesAppsShared.Types.MicroscopeConfig;
using Applications.SciencesAppsShared.Types.Services;
using Rendario;
using Rendario.Applications.Common.CalibrationsAccess;
using Rendario.Applications.Common.Logging;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Omp.Interface.ExperimentSettings;
using Rendario.Applications.Common.Services;
using Rendario.Applications.Common.Tasks;
using Rendario.Applications.Common.Types;
using Rendario.SharedObjects;
using TemApp.Core.Utilities.Extensions;
using ToolReadiness.Shared.Models;
using Constants = Applications.SciencesAppsShared.RuntimeChecks.BusinessLogic.Constants;

namespace Applications.Epu.AutoFunctions.BusinessLogic
{
  /// <summary>
  /// Sequence of tasks that optimizes the optics for high-resolution data acquisition 
  /// </summary>
  public sealed class OptimizeBeamTask : ControllableCompositeTask, IDisposable
  {
    /// <summary>
    /// Static, so one logger is shared by every instance.
    /// </summary>
    private static ILogMessage Log { get; } = new LogMessage("OptimizeBeamTask", typeof(OptimizeBeamTask));
    /// <summary>
    /// Backing field for CanStop. Only a real change of value raises CanStopChanged.
    /// </summary>
    private bool _canStop;

    private IAlignmentTransformationApplier AlignmentTransformationApplier { get; }
    private IBasicCalibration BasicCalibration { get; }
    private IAtlasImportService AtlasImportService { get; }
    public event EventHandler<CommunicateImageEventArgs> NewImageAvailable;
    /// <summary>
    /// Exposes the CanStop property (which indicates if the task can be stopped). Event fires
    /// when the value of CanStop has changed or task is suspended.
    /// </summary>
    public event EventHandler<bool> CanStopChanged;
    /// <summary>
    /// This event is raised when the vacuum pixel position is required from the UI.
    /// </summary>
    public event EventHandler StartRequestingVacuumPosition;
    /// <summary>
    /// This event is raised when the vacuum pixel position is no longer required from the UI.
    /// </summary>
    public event EventHandler StopRequestingVacuumPosition;

    /// <summary>
    /// Settable so Dispose can clear it after disposing, which makes a second Dispose do nothing.
    /// </summary>
    private IOptimizeBeamDatasetAlignmentsExecutor OptimizeBeamDatasetAlignmentsExecutor { get; set; }

    private IOpticsSettingsService OpticsSettingsService { get; }
    private IStatusUpdateService StatusUpdateService { get; }
    private IObjectiveApertureAccessor ObjectiveApertureAccessor { get; }
    private IObjectiveApertureSelection ObjectiveApertureSelection { get; }
    private IObjectiveApertureOperator ObjectiveApertureOperator { get; }
    private IMicroscopeConfigRepository MicroscopeConfigRepository { get; }
    private ITaskExecutionService TaskExecutionService { get; }
    private IAutomateColumnValvesService ColumnValvesService { get; }
    private IAcquireImageTaskFactory AcquireImageTaskFactory { get; }
    private ITaskFactory TaskFactory { get; }
    private IStagePositionTracker StagePositionTracker { get; }
    private IRuntimeChecksManager RuntimeChecksManager { get; }
    /// <summary>
    /// Atlas image pixel the user marked as vacuum. ObtainVacuumPositionIfNeeded clears it before
    /// pausing, SetVacuumPixelPosition writes it during the pause, and it is read after the task
    /// resumes.
    /// </summary>
    private Point? VacuumPixelPosition { get; set; }
    /// <summary>
    /// Non-null only while the eucentric height stage runs. It is assigned before that stage and
    /// cleared in its finally, so Stop forwards only to a task that is running.
    /// </summary>
    private IAutoEucentricHeightBeamTiltTask AutoEucentricTask { get; set; }

    /// <summary>
    /// Set to true at the start of each stoppable stage and back to false in that stage's finally
    /// block.
    /// </summary>
    public bool CanStop {
      get {
        return _canStop;
      }
      set {
        // Setting the same value twice raises CanStopChanged only once, so listeners see
        // transitions only.
        if (_canStop != value) {
          _canStop = value;
          CanStopChanged?.Invoke(this, _canStop);
        }
      }
    }

    private AutoFocusSettingsHelper AutoFocusSettingsHelper { get; }

    /// <summary>
    /// Some dependencies are checked with ThrowWhenNull, others are stored as given, and
    /// calibrationService is dereferenced at once. The aperture operator is created from its
    /// factory once, here.
    /// </summary>
    public OptimizeBeamTask(IOptimizeBeamDatasetAlignmentsExecutor optimizeBeamDatasetAlignmentsExecutor,
      IOpticsSettingsService opticsSettingsService, IStatusUpdateService statusUpdateService,
      IObjectiveApertureAccessor objectiveApertureAccessor, IObjectiveApertureSelection objectiveApertureSelection,
      IObjectiveApertureOperatorFactory objectiveApertureOperatorFactory, IMicroscopeConfigRepository microscopeConfigRepository,
      ITaskExecutionService taskExecutionService, IAutomateColumnValvesService automateColumnValvesService, ITaskFactory tacAfTaskFactory,
      IAcquireImageTaskFactory acquireImageTaskFactory, IAtlasImportService atlasImportService, ICalibrationService calibrationService,
      IAlignmentTransformationApplier alignmentTransformationApplier, IStagePositionTracker stagePositionTracker,
      IRuntimeChecksManager runtimeChecksManager, IConfigHelper configHelper) {
      AlignmentTransformationApplier = alignmentTransformationApplier.ThrowWhenNull(nameof(alignmentTransformationApplier));
      BasicCalibration = calibrationService.BasicCalibration;
      AtlasImportService = atlasImportService.ThrowWhenNull(nameof(atlasImportService));
      OptimizeBeamDatasetAlignmentsExecutor = optimizeBeamDatasetAlignmentsExecutor;
      OpticsSettingsService = opticsSettingsService;
      StatusUpdateService = statusUpdateService;
      ObjectiveApertureAccessor = objectiveApertureAccessor;
      ObjectiveApertureSelection = objectiveApertureSelection;
      MicroscopeConfigRepository = microscopeConfigRepository;
      TaskExecutionService = taskExecutionService;
      TaskFactory = tacAfTaskFactory.ThrowWhenNull(nameof(tacAfTaskFactory));
      ObjectiveApertureOperator = objectiveApertureOperatorFactory.ThrowWhenNull(nameof(objectiveApertureOperatorFactory)).Create();
      ColumnValvesService = automateColumnValvesService;
      AcquireImageTaskFactory = acquireImageTaskFactory.ThrowWhenNull(nameof(acquireImageTaskFactory));
      StagePositionTracker = stagePositionTracker;
      RuntimeChecksManager = runtimeChecksManager;
      AutoFocusSettingsHelper = new AutoFocusSettingsHelper(configHelper);
      // The operator is set up with IgnoreDisabledCheck before any insert or retract call uses it.
      ObjectiveApertureOperator.IgnoreDisabledCheck();
      // Ready is set last, after every dependency has been assigned.
      ExecutionStatus = TaskExecutionStatus.Ready;
    }

    /// <summary>
    /// The stages must run in this order: vacuum position, eucentric height, hole image and pause,
    /// aperture, relax optics, then alignments. The vacuum position is taken first because the user
    /// may have to move the stage through the UI.
    /// </summary>
    protected override void OnExecute() {
      // Stays NotStarted unless the alignments return. The final finally compares optics only when
      // this is Ended, so an earlier failure skips the comparison.
      AlignmentExecutionStatus alignmentCompletionStatus = AlignmentExecutionStatus.NotStarted;
      var relaxSettingsName = ExperimentSettingsId.Relax.ToDescriptionString();
      var origSettingsName = ExperimentSettingsId.Orig.ToDescriptionString();

      // The Orig preset supplies both the optics and the acquisition settings for the eucentric
      // height stage and for the hole image.
      var microscopeSettings = MicroscopeConfigRepository.GetSettingsForPreset(origSettingsName);

      // Ensure vacuum location is up to date, prior to setting things up, in case we need to move the stage through the UI
      StagePosition? vacuumStagePosition = ObtainVacuumPositionIfNeeded();

      // Execute special AEH bts for OB: these settings do not persist, and use a special setup
      AutoEucentricTask = CreateAutoEucentricHeightBeamTiltTask(microscopeSettings);
      // Stop exceptions are rethrown unchanged. Any other exception is logged and rethrown as
      // TaskFailedException carrying only its message.
      try {
        ExecuteSubTask(() => {
          // CanStop is raised inside the sub task, so the stage can be stopped only while it
          // actually runs.
          CanStop = true;
          StatusUpdateService.ReportMessage("Adjusting AutoEucentric Height by BeamTilt.");

          AutoEucentricTask.Execute();
          StatusUpdateService.ReportMessage("Adjusting AutoEucentric Height by BeamTilt finished successful.");
        });
      } catch (TaskStoppedException) {
        // Rethrown as is, so callers can tell a user stop apart from a failure.
        StatusUpdateService.ReportMessage("Adjusting AutoEucentric Height by BeamTilt execution for Optimize Beam has been stopped.");
        throw;
      } catch (Exception ex) {
        Log.Developer2.Error($"Adjusting AutoEucentric Height by BeamTilt execution Failed: {ex.Message}");
        throw new TaskFailedException($"Adjusting AutoEucentric Height by BeamTilt execution: {ex.Message}");
      } finally {
        // Cleared on every exit, so a later Stop does not forward to a task that has finished.
        AutoEucentricTask = null;
        CanStop = false;
      }

      var previousDataAcquisitionOptics = new Optics();
      try {
        ExecuteSubTask(() => {
          // Acquire image before and after setting the column, but after having the user move the stage to the vacuum position
          MicroscopeImage holeImage = TaskExecutionService.AcquireCcdImage(microscopeSettings.Optics,
            microscopeSettings.Acquisition, origSettingsName, AcquireImageTaskFactory, false,
            AcquireCcdImageOptions.RunAutoFunctions, StatusUpdateService, null, false, ColumnValvesService);
          // Sends the hole image to listeners, for example for display, before asking the user to
          // move to carbon.
          NewImageAvailable?.Invoke(this, new CommunicateImageEventArgs(holeImage, "Hole image for Optimize beam"));
          StatusUpdateService.ReportNotification("Use the context menu to move the stage to a carbon area and press resume to start the beam optimization.");
        });
        Log.Developer2.Information("Hole image is acquired, pausing for user confirmation.");
        // Each Pause and each long step is followed by CheckExecutionStatus, so a stop requested
        // in between is acted on before the next stage begins.
        Pause();
        CheckExecutionStatus();

        // save the current stage position to move back to it after the optimization is complete.
        var initialStagePosition = StagePositionTracker.GetLastStagePosition();

        // The accessor stays locked while the aperture is changed and the alignments run. UnLock
        // sits in the outer finally.
        ObjectiveApertureAccessor.Lock();
        try {
          // Only an aperture failure gets its own user notification. It is rethrown and then
          // wrapped again by the outer catch.
          SetObjectiveOperator();
        } catch (TaskFailedException ex) {
          StatusUpdateService.ReportNotification($"Failed to change Objective Aperture: {ex.Message}");
          throw;
        }
        CheckExecutionStatus();

        CanStop = true;
        // The relax optics are read from the settings file before SetOptics and the alignments, so
        // the finally block can tell what the alignments changed.
        previousDataAcquisitionOptics = new Optics(OpticsSettingsService.GetOpticsFromSettingsFile(relaxSettingsName)); 
        // Optimize/execute optimization requires relax optics
        OpticsSettingsService.SetOptics(relaxSettingsName);
        CheckExecutionStatus();
        // This using has no braces, so the lens series runtime check is suspended only for the
        // next statement. It resumes once the alignment call's Result returns or throws.
        using (RuntimeChecksManager.SuspendRuntimeCheck(Constants.LensSeriesRuntimeCheckId))
        alignmentCompletionStatus = OptimizeBeamDatasetAlignmentsExecutor.ExecuteDatasetAlignmentsAsync(
          vacuumStagePosition, initialStagePosition).Result;
        // A stop requested during the alignments is acted on here, before the status is looked at.
        CheckExecutionStatus();
        // UserCancelled and Failed become an InvalidOperationException, which the catch below
        // turns into a TaskFailedException. Every other status falls through as success.
        if (alignmentCompletionStatus == AlignmentExecutionStatus.UserCancelled ||
            alignmentCompletionStatus == AlignmentExecutionStatus.Failed) {
          throw new InvalidOperationException(
            $"Alignments' completion status is {alignmentCompletionStatus}.");
        }
      } catch (TaskStoppedException) {
        Log.Developer2.Error("Optimize Beam execution has been stopped.");
        throw;
      } catch (Exception ex) {
        Log.Developer2.Error($"Optimize Beam execution failed: {ex.Message}.");
        // Only the message is kept; the inner exception is not attached.
        throw new TaskFailedException(ex.Message);
      } finally {
        // Runs on every exit from the try, whether it succeeded, was stopped or failed, and resets
        // CanStop and the aperture lock.
        CanStop = false;
        ObjectiveApertureAccessor.UnLock();
        // Comparing optics only makes sense after alignments that ran to the end.
        if (alignmentCompletionStatus == AlignmentExecutionStatus.Ended) {
          OpticsSettingsService.GetOptics(relaxSettingsName);
          // Re-read from the settings file, so any relax preset changes the alignments saved show
          // up in the comparison.
          var updatedDataAcquisitionOptics = OpticsSettingsService.GetOpticsFromSettingsFile(relaxSettingsName);
          CompareDataAcquisitionOptics(previousDataAcquisitionOptics, updatedDataAcquisitionOptics);
        }
      }
    }

    /// <summary>
    /// Called from the UI while ObtainVacuumPositionIfNeeded is paused. Passing null means no
    /// vacuum position will be used.
    /// </summary>
    public void SetVacuumPixelPosition(Point? point) {
      VacuumPixelPosition = point;
    }

    /// <summary>
    /// Returns null when no vacuum position is requested, when there is no atlas, or when the user
    /// marks no position before resuming.
    /// </summary>
    private StagePosition? ObtainVacuumPositionIfNeeded() {
      if (OptimizeBeamDatasetAlignmentsExecutor.IsVacuumPositionRequested()) {
        // Prepare by clearing the stale pixel position
        VacuumPixelPosition = null;
        // Without an atlas there is no image to mark on, so the else branch notifies the user and
        // stops the task.
        if (AtlasImportService.IsAtlasPresent.Succeeded) {
          // Item1 of the CurrentAtlas tuple is the atlas itself.
          var atlas = AtlasImportService.CurrentAtlas.Item1;
          // Use the current stage position as the hole position, and ask user on atlas to see if it's vacuum
          using (var atlasImage = atlas.GetImage()) {
            // The atlas image is disposed at the end of the using block, including on the return
            // path inside it.
            NewImageAvailable?.Invoke(this, new CommunicateImageEventArgs(atlasImage, "Atlas image for Optimize beam"));
            // Start and Stop requests bracket the pause, so the UI accepts marker placement only
            // while the task waits.
            StartRequestingVacuumPosition?.Invoke(this, EventArgs.Empty);
            StatusUpdateService.ReportNotification("Double-click on the image to place the blue marker on a large opening in a broken grid square. In absence of a large opening, place the marker on a sacrificial area.");
            StatusUpdateService.ReportNotification("Move the stage to a sacrificial area (a gridsquare containing clean carbon support film) via the right mouse-click context menu. Upon completion of the stage move, press resume to continue the optimize optics procedure.");
            Log.Developer2.Information("Hole image is acquired, pausing for user confirmation.");
            Pause();
            // Raised before CheckExecutionStatus, so the UI stops asking for a position even if
            // the task was stopped while paused.
            StopRequestingVacuumPosition?.Invoke(this, EventArgs.Empty);
            CheckExecutionStatus();
            if (VacuumPixelPosition != null) {
              // Calibration turns the marked pixel on the atlas image into a stage position.
              var vacuumStagePosition = BasicCalibration.GetStagePosition(atlasImage, ((Point)VacuumPixelPosition).ToPointF());
              if (atlas.AtlasAlignmentTransformation != null) {
                // Applied only when the atlas carries an alignment transformation; otherwise the
                // calibrated position is used as it is.
                vacuumStagePosition = AlignmentTransformationApplier.ApplyForwardTransform(vacuumStagePosition, atlas.AtlasAlignmentTransformation);
              }
              Log.Developer2.Information($"Vacuum indicated at pixel position {VacuumPixelPosition}, stage position {vacuumStagePosition}");
              return vacuumStagePosition;
            }
          }
        } else {
          StatusUpdateService.ReportNotification("Please acquire an Atlas before starting Optimize Beam");
          // This is the overridden Stop, so it also stops any eucentric task and cancels the
          // alignment executor. The method then returns null.
          Stop();
        }
      }
      return null;
    }

    /// <summary>
    /// Combines the Orig preset's acquisition and optics with auto-eucentric values from
    /// AutoFocusSettingsHelper. ApplyEucentricCorrection is always true, and these settings belong
    /// only to this task instance.
    /// </summary>
    private IAutoEucentricHeightBeamTiltTask CreateAutoEucentricHeightBeamTiltTask(MicroscopeSettings settings) {
      IAutoEucentricHeightBeamTiltTask autoEucentricTask = TaskFactory.CreateAutoEucentricHeightBeamTiltTask();

      autoEucentricTask.AutoEucentricHeightBeamTiltSettings = new AutoEucentricHeightBeamTiltSettings {
        AcquisitionSettings = settings.Acquisition,
        OpticsSettings = settings.Optics,
        DesiredDefocus = AutoFocusSettingsHelper.AutoEucentric().DesiredDefocus,
        IterateToDefocus = AutoFocusSettingsHelper.AutoEucentric().IterateToDefocus,
        MaximumFocusChange = AutoFocusSettingsHelper.AutoEucentric().MaximumFocusChange,
        MaxIterations = AutoFocusSettingsHelper.AutoEucentric().MaximumIterations,
        MeasureShiftSettings = AutoFocusSettingsHelper.AutoEucentric().MeasureShiftSettings,
        ApplyEucentricCorrection = true
      };
      return autoEucentricTask;
    }

    // TAC-14208 Insert the default objective aperture, if an aperture 
    //  was selected and we're not using "None" of "Current"
    private void SetObjectiveOperator() {
      // Compares by string. If the user's choice already matches the current aperture, nothing is
      // inserted or retracted.
      if (ObjectiveApertureSelection.UserSelectedObjectiveAperture
        .Equals(ObjectiveApertureAccessor.SelectedObjectiveAperture)) {
        //Don't need to change the objective aperture the user selected requires no change
        return;
      }

      // The literal "[None]" means retract the aperture.
      if (ObjectiveApertureSelection.UserSelectedObjectiveAperture.Equals("[None]")) {
        // user selected None, so we just retract if we need to.
        ExecuteSubTask(() => {
          ObjectiveApertureOperator.RetractObjectiveAperture();
        });
        return;
      }

      //we're not with none or "Current
      ExecuteSubTask(() => {
        // Any other name is inserted by that name through the operator.
        var oaValue = ObjectiveApertureSelection.UserSelectedObjectiveAperture;
        ObjectiveApertureOperator.InsertObjectiveAperture(oaValue);
      });
    }
    
    /// <summary>
    /// Order matters: base Stop runs first, then the eucentric sub task is stopped if it is
    /// running, then the alignments are cancelled. The cancel is called even if the alignments
    /// never started.
    /// </summary>
    public override void Stop() {
      base.Stop();
      // In case we're calling out to AEH, stop sub task.
      AutoEucentricTask?.Stop();
      OptimizeBeamDatasetAlignmentsExecutor.CancelAlignmentExecution();
    }
    
    /// <summary>
    /// Reports the relax preset plus any other preset whose optics matched the old relax optics but
    /// no longer match the new ones.
    /// </summary>
    private void CompareDataAcquisitionOptics(Optics previousDataAcquisitionOptics, Optics updatedDataAcquisitionOptics) {
        // for EPU-2166 -- Once beam optimization is completed, it should be evaluated whether the target image
      // acquisition beam scope parameters - spot size, magnification and C2 aperture - have been modified from 
      // what is specified in the acquisition settings file and report the names of the acquisition settings file that were auto-modified.
      if (AreOpticsSame(previousDataAcquisitionOptics, updatedDataAcquisitionOptics)) {
        // If nothing tracked by AreOpticsSame changed, no status is reported at all.
        return;
      }
      
      // Example: with presets Relax, A and B, where A equals the old relax optics and B does not,
      // only A is selected, provided A also differs from the updated relax optics.
      var settingsIdToUpdate = MicroscopeConfigRepository.GetAvailablePresets()
        .Where(x => !x.Key.Equals(ExperimentSettingsId.Relax.ToDescriptionString()))
        .Select(x => new { x.Key, Optics = OpticsSettingsService.GetOpticsFromSettingsFile(x.Key) })
        .Where(x => AreOpticsSame(x.Optics, previousDataAcquisitionOptics))
        .Where(x => !AreOpticsSame(x.Optics, updatedDataAcquisitionOptics))
        .Select(x => x.Key)
        .ToArray();

      foreach (string settingId in settingsIdToUpdate) {
        // GetOptics is called through the service for each selected preset before the report.
        OpticsSettingsService.GetOptics(settingId);
      }
      // Prepend puts Relax first and keeps the sequence non-empty, so Aggregate never fails. For
      // the example above this gives "Relax, A".
      string settingName = settingsIdToUpdate
        .Prepend(ExperimentSettingsId.Relax.ToDescriptionString())
        .Aggregate((a, b) => a + ", " + b);
      StatusUpdateService.ReportStatus($"The following preset optics were updated: {settingName}");
    }

    /// <summary>
    /// Only spot index, nominal magnification, C2 aperture diameter, probe mode and intensity are
    /// compared. Differences in any other optics field are ignored.
    /// </summary>
    private bool AreOpticsSame(Optics optics1, Optics optics2) {
      return optics1.SpotIndex.Equals(optics2.SpotIndex) &&
        optics1.TemMagnification.NominalMagnification.Equals(optics2.TemMagnification.NominalMagnification) &&
        !IsC2ApertureChanged(optics1.Apertures, optics2.Apertures) &&
        optics1.ProbeMode.Equals(optics2.ProbeMode) &&
        optics1.Intensity.Equals(optics2.Intensity);
    }

    private bool IsC2ApertureChanged(Apertures oldApertures, Apertures newApertures) {
      // A missing aperture set on either side counts as unchanged, so it never makes the optics
      // differ.
      if (oldApertures == null || newApertures == null) {
        return false;
      }
      // The comparer is built on every call and checks only Diameter.
      var c2ApertureObjectEqualityComparer = new ObjectEqualityComparer<C2Aperture>("C2Aperture");
      c2ApertureObjectEqualityComparer.AddValueComparison(x => x.Diameter, "Diameter");
      bool areApertureEqual = c2ApertureObjectEqualityComparer.AreEqual(oldApertures.C2Aperture, newApertures.C2Aperture);
      return !areApertureEqual;
    }

    /// <summary>
    /// The null check makes repeated calls harmless; only the first call disposes the executor.
    /// </summary>
    public void Dispose() {
      if (OptimizeBeamDatasetAlignmentsExecutor != null) {
        OptimizeBeamDatasetAlignmentsExecutor.Dispose();
        OptimizeBeamDatasetAlignmentsExecutor = null;
      }
    }
  }
}
