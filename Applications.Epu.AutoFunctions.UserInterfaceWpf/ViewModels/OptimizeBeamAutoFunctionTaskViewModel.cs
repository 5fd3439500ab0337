/*
 * Presents the beam-optimization task to the views. It adds a move-stage command, an objective
 * aperture view model, and visibility flags for the start and resume buttons on top of the shared
 * auto function view model. The task's CanStopChanged and MoveStageComplete events and each state
 * change re-evaluate which commands can run. Becoming active reloads the current objective
 * aperture settings. The move-stage command takes a nullable image point and reaches the task only
 * while the task can resume and this view model is running.
 */
using System;
using System.Windows;
using Applications.Epu.AutoFunctions.BusinessLogic;
using Applications.Epu.AutoFunctions.UserInterfaceWpf.Models;
using Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models;
using Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Services;
using Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.ViewModels;
using Applications.SciencesAppsShared.InfrastructureWpf.Utils;
using Rendario.Applications.Common.Services;
using Prism.Commands;
using TemApp.Core.Utilities.Extensions;

namespace Applications.Epu.AutoFunctions.UserInterfaceWpf.ViewModels
{
  public sealed class OptimizeBeamAutoFunctionTaskViewModel : 
    AutoFunctionViewModelBase<OptimizeBeamAutoFunctionTask>
  {
    public DelegateCommand<Point?> MoveStageCommand { get; }
    public ObjectiveApertureSelectionViewModel ObjectiveApertureSelectionViewModel { get; }
    /// <summary>
    /// Stored without a null check, unlike the aperture view model.
    /// </summary>
    public IStatusUpdateService StatusUpdateService { get; }
    private bool hideStartButton;
    public bool HideStartButton
    {
      get => hideStartButton;
      set => SetProperty(ref hideStartButton, value);
    }
    /// <summary>
    /// Starts true, so the resume button is hidden before any state change arrives.
    /// </summary>
    private bool hideResumeButton = true;
    public bool HideResumeButton
    {
      get => hideResumeButton;
      set => SetProperty(ref hideResumeButton, value);
    }

    public OptimizeBeamAutoFunctionTaskViewModel(
      OptimizeBeamAutoFunctionTask autoFunctionTask,
      IInstrumentLockService instrumentLockService,
      IImageExporter imageExporter,
      IPresetSelectionViewModel presetSelectionViewModel,
      IAutoFunctionDefaultPresetService autoFunctionDefaultPresetService, 
      ObjectiveApertureSelectionViewModel objectiveApertureSelectionViewModel, 
      IStatusUpdateService statusUpdateService) : base(autoFunctionTask, instrumentLockService, imageExporter, presetSelectionViewModel, autoFunctionDefaultPresetService)
    {

      ObjectiveApertureSelectionViewModel = objectiveApertureSelectionViewModel.ThrowWhenNull(nameof(objectiveApertureSelectionViewModel));
      StatusUpdateService = statusUpdateService;
      // The can-execute check ignores the point and depends only on the task's state and this view
      // model's state.
      MoveStageCommand = new DelegateCommand<Point?>(MoveStageHere, _ => CanMoveStageHere);

      autoFunctionTask.CanStopChanged += AutoFunctionTask_CanStopChanged;
      autoFunctionTask.MoveStageComplete += AutoFunctionTask_MoveStageComplete;
      IsActiveChanged += ActiveAwareViewModelBase_IsActiveChanged;
    }

    /// <summary>
    /// Detaches the two task events subscribed in the constructor, then lets the base class
    /// dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && AutoFunctionTask != null)
      {
        AutoFunctionTask.CanStopChanged -= AutoFunctionTask_CanStopChanged;
        AutoFunctionTask.MoveStageComplete -= AutoFunctionTask_MoveStageComplete;
      }
      base.Dispose(disposing);
    }

    protected override void OnAutoFunctionTaskStateChange(AutoFunctionTaskState oldState,
      AutoFunctionTaskState newState)
    {
      base.OnAutoFunctionTaskStateChange(oldState, newState);

      // Recomputed on every change: a move from Stopping to Running gives false, so the start
      // button shows again.
      HideStartButton = newState == AutoFunctionTaskState.Stopping ||
                         newState == AutoFunctionTaskState.Pausing ||
                         oldState == AutoFunctionTaskState.NotStarted &&
                         newState == AutoFunctionTaskState.Running;

      // A move from NotStarted to Running gives false here, so the resume button appears once the
      // task first runs.
      HideResumeButton = newState == AutoFunctionTaskState.Completed ||
                         newState == AutoFunctionTaskState.NotStarted ||
                         oldState == AutoFunctionTaskState.Stopping &&
                         newState == AutoFunctionTaskState.Running;

      // CanMoveStageHere depends on CanResume, which can change with the task state.
      MoveStageCommand.RaiseCanExecuteChanged();
    }

    private void AutoFunctionTask_MoveStageComplete(object sender, EventArgs e)
    {
      // StageIsMoving raises no notice of its own, so the commands are refreshed here when the
      // move ends.
      UpdateCommandCanExecutes();
      MoveStageCommand.RaiseCanExecuteChanged();
    }

    private void AutoFunctionTask_CanStopChanged(object sender, bool e)
    {
      UpdateCommandCanExecutes();
      StopCommand.RaiseCanExecuteChanged();
    }

    private void MoveStageHere(Point? contextMenuLocationOnImage)
    {
      // Repeats the can-execute conditions apart from StageIsMoving, which the task checks itself;
      // a null point or a task that isn't running gets an error report instead.
      if (contextMenuLocationOnImage.HasValue && AutoFunctionTask.CanResume && IsRunning)
      {
        AutoFunctionTask.MoveStageHere((Point)contextMenuLocationOnImage);
      }
      else
      {
        StatusUpdateService.ReportError("Could not move the stage.");
      }
      // Refreshing right after the call disables the command while the stage is moving.
      UpdateCommandCanExecutes();
      MoveStageCommand.RaiseCanExecuteChanged();
    }

    private void ActiveAwareViewModelBase_IsActiveChanged(object sender, EventArgs args)
    {
      if (IsActive)
      {
        // Sets the selection back to the inserted aperture each time the view becomes active,
        // dropping any selection that was not applied.
        ObjectiveApertureSelectionViewModel.SetCurrentObjectiveApertureSettings();
      }
    }

    private bool CanMoveStageHere => AutoFunctionTask.CanResume && IsRunning && !AutoFunctionTask.StageIsMoving;
  }
}
