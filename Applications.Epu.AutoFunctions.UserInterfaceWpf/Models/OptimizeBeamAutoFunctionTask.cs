/*
 * Wraps the beam-optimization auto function for a WPF view. It keeps the latest image and a
 * stage-position model built from that image, and it exposes change-notifying flags for
 * acquisition, the vacuum marker and stopping. Events from the auto function drive the marker: a
 * start request centres and shows it, and a stop request hands the marker's pixel position back
 * and hides it. While a stage move runs, CanStart, CanResume and CanStop all report false, and the
 * move's completion callback clears that state and raises MoveStageComplete.
 */
using Applications.Epu.AutoFunctions.BusinessLogic;
using Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.AutoFunctions;
using Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models;
using Applications.SciencesAppsShared.InfrastructureWpf.Annotations;
using Applications.SciencesAppsShared.InfrastructureWpf.Models;
using Applications.SciencesAppsShared.InfrastructureWpf.Utils;
using Rendario.Applications.Common.Services;
using Rendario.Applications.Common.Tasks;
using MicroscopeSettings = Rendario.Applications.Common.Services.MicroscopeSettings;
using System;
using System.Windows;
using Rendario.Applications.Common.Omp.Interface;

namespace Applications.Epu.AutoFunctions.UserInterfaceWpf.Models
{
  public class OptimizeBeamAutoFunctionTask :
    AutoFunctionTask<IOptimizeBeamAutoFunction, MicroscopeSettings,
      ImageFiltersSettings>
  {
    private bool isAcquiring;
    private bool showVacuumMarker;
    private readonly IMoveStageOperations moveStageOperations;
    /// <summary>
    /// Set both by the auto function's CanStopChanged event and by task state changes; CanStop
    /// combines it with StageIsMoving.
    /// </summary>
    private bool canStop;
    /// <summary>
    /// Null until a vacuum request arrives with an image loaded, or until the view sets it; it is
    /// passed on as is to SetVacuumPixelPosition.
    /// </summary>
    private Point? markerPositionOnImage;

    public event EventHandler MoveStageComplete;
    public event EventHandler<bool> CanStopChanged;

    public OptimizeBeamAutoFunctionTask(
      [NotNull] IOptimizeBeamAutoFunction autoFunction,
      [NotNull] IAutoFunctionTaskController autoFunctionTaskController,
      [NotNull] IModuleConfigurationService<MicroscopeSettings>
        microscopeSettingsService,
      [NotNull] IModuleConfigurationService<ImageFiltersSettings>
        imageFiltersSettingsService,
      [NotNull] IAutoFunctionsHelper autoFunctionsHelper,
      [NotNull] IImageDataModelFactory imageDataModelFactory,
      [NotNull] IStagePositionDataModelFactory stagePositionDataModelFactory,
      [NotNull] IMoveStageOperations moveStageOperations) :
      base(autoFunction, autoFunctionTaskController, microscopeSettingsService,
        imageFiltersSettingsService, autoFunctionsHelper)
    {
      // The stage-position model is created from this image model, so the image model must exist
      // first.
      ImageDataModel = imageDataModelFactory.CreateImageDataModel();
      StagePositionDataModel =
        stagePositionDataModelFactory.Create(ImageDataModel);
      this.moveStageOperations = moveStageOperations;
      // These handlers keep canStop and the vacuum marker in step with the auto function.
      autoFunction.CanStopChanged += OnCanStopChanged;
      autoFunction.StartRequestingVacuumPosition +=
        AutoFunctionOnStartRequestingVacuumPosition;
      autoFunction.StopRequestingVacuumPosition +=
        AutoFunctionOnStopRequestingVacuumPosition;
    }

    public bool IsAcquiring
    {
      get => isAcquiring;
      private set
      {
        isAcquiring = value;
        OnPropertyChanged(nameof(IsAcquiring));
      }
    }

    public bool ShowVacuumMarker
    {
      get => showVacuumMarker;
      private set
      {
        showVacuumMarker = value;
        OnPropertyChanged(nameof(ShowVacuumMarker));
      }
    }

    public Point? MarkerPositionOnImage
    {
      get => markerPositionOnImage;
      set
      {
        markerPositionOnImage = value;
        OnPropertyChanged(nameof(MarkerPositionOnImage));
      }
    }

    public IImageDataModel ImageDataModel { get; }
    public IStagePositionDataModel StagePositionDataModel { get; }
    /// <summary>
    /// Set true by MoveStageHere and false only by the move's completion callback; it raises no
    /// change notice, so listeners rely on MoveStageComplete instead.
    /// </summary>
    public bool StageIsMoving { get; set; }

    /// <summary>
    /// A move in progress blocks resuming whatever the base class allows.
    /// </summary>
    public override bool CanResume => !StageIsMoving && base.CanResume;

    public override bool CanStart => !StageIsMoving && base.CanStart;

    /// <summary>
    /// Unlike start and resume, stopping ignores the base result and uses only the tracked canStop
    /// value.
    /// </summary>
    public override bool CanStop => !StageIsMoving && canStop;

    protected override void ImageAvailable(object sender, CommunicateImageEventArgs e)
    {
      // The new image becomes the source for later stage moves and for centring the marker.
      ImageDataModel.MicroscopeImage = e.Image;
      OnPropertyChanged("ImageDataModel");
      IsAcquiring = false;
    }
    protected override void AutoFunctionStarted(object sender, EventArgs e)
    {
    }

    protected override void OnAutoFunctionStateChanged(
      AutoFunctionTaskState oldState, AutoFunctionTaskState newState)
    {
      UpdateCanStop(oldState, newState);
    }

    private void UpdateCanStop(AutoFunctionTaskState oldState,
      AutoFunctionTaskState newState)
    {
      // Only these four states change canStop; any other state, such as Running, keeps the last
      // value, which CanStopChanged may have set.
      switch (newState)
      {
        case AutoFunctionTaskState.Stopping:
        case AutoFunctionTaskState.Pausing:
          canStop = true;
          return;
        case AutoFunctionTaskState.Completed:
        case AutoFunctionTaskState.NotStarted:
          canStop = false;
          return;
      }
    }

    public override void Resume()
    {
      // Resuming goes to the auto function's own resume call, not to the base class.
      AutoFunction.ResumeOptimizeBeam();
    }

    public void MoveStageHere(Point pointOnImage)
    {
      // A call made while a move is running is ignored, so only one move runs at a time.
      if (!StageIsMoving)
      {
        StageIsMoving = true;
        // Moves only the X and Y axes toward the point on the current image; the callback runs
        // when the move ends.
        moveStageOperations.MoveStageIgnoringInstrumentLock(
          ImageDataModel.MicroscopeImage, pointOnImage, StageAxisMask.XY,
          () => { OnMoveStageComplete(); });
      }
    }

    private void OnMoveStageComplete()
    {
      StageIsMoving = false;
      MoveStageComplete?.Invoke(this, EventArgs.Empty);
    }

    private void OnCanStopChanged(object sender, bool canStop)
    {
      this.canStop = canStop;
      // The original sender is passed on, not this task.
      CanStopChanged?.Invoke(sender, canStop);
    }

    private void AutoFunctionOnStartRequestingVacuumPosition(object sender, EventArgs e)
    {
      if (ImageDataModel?.MicroscopeImage != null)
      {
        // Example: a 1024 by 768 image puts the marker at (512, 384); with no image, the marker
        // keeps its previous position.
        MarkerPositionOnImage = new Point(ImageDataModel.MicroscopeImage.Size.Width / 2,
          (ImageDataModel.MicroscopeImage.Size.Height / 2));
      }
      // The marker is shown even when no image was present.
      ShowVacuumMarker = true;
    }

    private void AutoFunctionOnStopRequestingVacuumPosition(object sender, EventArgs e)
    {
      // Sends whatever position the marker holds now, including any change the view made after the
      // marker was shown.
      AutoFunction.SetVacuumPixelPosition(MarkerPositionOnImage);
      ShowVacuumMarker = false;
    }
  }
}
