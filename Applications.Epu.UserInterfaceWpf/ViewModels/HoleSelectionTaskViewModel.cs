/*
 * Runs the hole selection screen. It wraps an IHoleSelectionTask and exposes that task's actions
 * as commands for the ribbon, the context menu and the image. It also turns mouse and keyboard
 * input on the image into add, remove, brush and ice filter calls on the task. Whether a command
 * may run comes from the task's own Can properties and from allowed flags that the task reports
 * through handlers registered per LocationSelectionUseCaseAction; the flags are cached in private
 * fields and read by CanExecute lambdas. Busy changes, task property changes and data view changes
 * all end in RaiseCanExecuteChanged calls, and Dispose removes the event subscriptions made in the
 * constructor.
 */
using System;
using System.ComponentModel;
using Applications.Epu.Datamodel;
using Applications.Epu.UseCases;
using Applications.Epu.UserInterfaceWpf.Models;
using Applications.Epu.UserInterfaceWpf.Models.LocationSelection;
using Applications.Epu.UserInterfaceWpf.Properties;
using Applications.SciencesAppsShared.InfrastructureWpf.Behaviors;
using Applications.SciencesAppsShared.InfrastructureWpf.Commands;
using Applications.SciencesAppsShared.InfrastructureWpf.Controller.BusyStatus;
using Applications.SciencesAppsShared.InfrastructureWpf.Interactivity;
using Applications.SciencesAppsShared.InfrastructureWpf.Utils;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Services;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using TemApp.Core.Utilities.Extensions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Applications.Epu.UserInterfaceWpf.ViewModels
{
    public class HoleSelectionTaskViewModel : DependentTaskViewModelBaseWithImage<LocationSelectionUseCaseAction>
    {
        /// <summary>
        /// Divisor for the mouse wheel Delta when resizing the selection brush. A standard notch of
        /// 120 grows the diameter by 24, and -120 shrinks it by 24.
        /// </summary>
        private const double SelectionBrushZoomStep = 5d;
        /// <summary>
        /// Default count of holes to select when the session stores none. RefreshNumberOfHoles caps
        /// it at MaximumAllowedNumberOfHolesToSelect.
        /// </summary>
        private const int InitialNumberOfHolesToSelect = 5;
        private readonly IStatusUpdateService _statusUpdateService;
        private readonly IConfigHelper _configHelper;
        private readonly IBusyStatusController _busyStatusController;
        /// <summary>
        /// The _can fields hold allowed flags. Each is written only by its activation handler in
        /// RegisterActivationHandlers and read by the matching command's CanExecute, and each stays
        /// false until the task first reports that action.
        /// </summary>
        private bool _canAddLocation;
        private bool _measurementHolesDisplayed;
        private bool _canRemoveLocation;
        private bool _isMicroscopeImageAcquired;
        private bool _isInstrumentLocked;
        private bool _canSelectAll;
        private bool _canUnselectAll;
        private bool _canInvertSelection;
        private bool _canMoveStageHere;
        private bool _canMoveStageHereAndAcquire;
        private bool _canMoveStageToLocation;
        private bool _selectionBrushActivated;
        private Point _currentMousePosition;
        /// <summary>
        /// True from a left button press on the image until its release. While it is set, every
        /// mouse move feeds the brush through GetNearestLocation.
        /// </summary>
        private bool _trackingInProgress;
        /// <summary>
        /// Set on every left press from the Ctrl key. True makes the brush run add locations on
        /// release; false makes it remove them.
        /// </summary>
        private bool _addingSelectionMode;
        /// <summary>
        /// Keeps the no-square-selected notification to at most one per view model instance. After
        /// construction it is only ever set to true.
        /// </summary>
        private bool _imageAcquisitionNotAllowedMessageShown;
        /// <summary>
        /// Mirrors the allowed flag of the AutoExactPreparation action, which both start and redo
        /// preparation require.
        /// </summary>
        private bool _currentGridSquarePrepared;
        private bool _disposed;
        private bool _isPopupOpen;
        private bool _isContextMenuOpen;
        /// <summary>
        /// Backing field for DefineNumberOfHoles. RefreshNumberOfHoles writes it directly so that
        /// loading the session value does not run OnDefineNumberOfTargetLocationsChanged.
        /// </summary>
        private bool _defineNumberOfHoles;
        private int _numberOfHolesToSelect;
        private int _maximumAllowedNumberOfHolesToSelect;
        private string _smartFilterToolTipDescription;
        private ISmartEpuViewModel _smartEpuViewModel;
        private AutoPrepStatus _autoPrepStatus;

        /// <summary>
        /// Raised with a Yes/No message when the task asks whether to go on without an I0
        /// calibration.
        /// </summary>
        public InteractionRequest<MessageBoxNotification> CalibrationNeededUserInteractionRequest { get; } = new InteractionRequest<MessageBoxNotification>();

        /// <summary>
        /// Raised with an OK/Cancel message before a preparation is redone.
        /// </summary>
        public InteractionRequest<MessageBoxNotification> RedoPreparationConfirmationInteractionRequest { get; } = new InteractionRequest<MessageBoxNotification>();

        /// <summary>
        /// The same task object goes to the base as an IEnterableTask, which is the type
        /// RegisterActivationHandlers receives, and is also kept here as Task.
        /// </summary>
        public HoleSelectionTaskViewModel(
          IEpuDataService epuDataService,
          ISessionDataSyncService sessionDataSyncService,
          IHoleSelectionTask holeSelectionTask,
          IStatusUpdateService statusUpdateService,
          IStartupManager startupManager,
          IImageExporter imageExporter,
          IBusyStatusController busyStatusController,
          IConfigHelper configHelper,
          ISmartEpuViewModel smartEpuViewModel)
          : base(epuDataService, sessionDataSyncService, holeSelectionTask as IEnterableTask<LocationSelectionUseCaseAction>, startupManager, imageExporter)
        {
            _statusUpdateService = statusUpdateService.ThrowWhenNull(nameof(statusUpdateService));
            Task = holeSelectionTask.ThrowWhenNull(nameof(holeSelectionTask));
            _configHelper = configHelper.ThrowWhenNull(nameof(configHelper));
            _busyStatusController = busyStatusController;
            _smartEpuViewModel = smartEpuViewModel.ThrowWhenNull(nameof(smartEpuViewModel));
            // Runs before any command exists. When loading the initial count fires the
            // NumberOfHolesToSelect callback, SelectTargetLocationsCommand is still null and the
            // null-conditional call does nothing.
            InitializeFastScreeningSettings();
            _imageAcquisitionNotAllowedMessageShown = false;
            SmartFilterToolTipDescription = Resources.HoleSelection_SmartFilter_TooltipDescription;

            // Most commands pair a task action with a task Can property and receive
            // busyStatusController. StopCommand, the two stop preparation commands and
            // RemoveHolesCloseToGridBarCommand are plain DelegateCommands without it.
            AcquireCommand = new BusyLockAwareDelegateCommand(() => Task.AcquireImageAsync(), () => Task.CanAcquire, busyStatusController);
            AutoEucentricCommand = new BusyLockAwareDelegateCommand(Task.StartAutoEucentric, () => Task.CanPerformAutoEucentric, busyStatusController);
            // The int? argument goes straight to UpdateNumberOfHolesToSelectAsync. CanExecute
            // requires DefineNumberOfHoles and IsActive, and IsActive is set by TaskActivated.
            SelectTargetLocationsCommand = new BusyLockAwareDelegateCommand<int?>(async selectionNumber => await Task.UpdateNumberOfHolesToSelectAsync(selectionNumber), _ => DefineNumberOfHoles && IsActive, busyStatusController);
            NavigatePreviousSquare = new BusyLockAwareDelegateCommand(() => Task.NavigatePreviousSquare(), () => Task.CanNavigatePreviousNext, busyStatusController);
            NavigateNextSquare = new BusyLockAwareDelegateCommand(() => Task.NavigateNextSquare(), () => Task.CanNavigatePreviousNext, busyStatusController);
            StopCommand = new DelegateCommand(Task.StopAutoFunction, () => Task.CanStopAutoFunction);
            // Start and redo share one CanExecute, built from the AutoExactPreparation flag and
            // Task.CanStartPreparation. They differ only in the bool passed to
            // StartPreparationAsync: false to start, true to redo. ObservesProperty re-queries
            // CanExecute whenever AutoPrepStatus raises PropertyChanged.
            StartPreparationCommand = new BusyLockAwareDelegateCommand(async () => await Task.StartPreparationAsync(false), () => _currentGridSquarePrepared && Task.CanStartPreparation, busyStatusController)
                .ObservesProperty(() => AutoPrepStatus);
            // Stop and stop-redo both call StopPreparation but are enabled by different task
            // properties, CanStopPreparation and CanStopRedoPreparation.
            StopPreparationCommand = new DelegateCommand(Task.StopPreparation, () => Task.CanStopPreparation)
                .ObservesProperty(() => AutoPrepStatus);
            RedoPreparationCommand = new BusyLockAwareDelegateCommand(async () => await Task.StartPreparationAsync(true), () => _currentGridSquarePrepared && Task.CanStartPreparation, busyStatusController)
                .ObservesProperty(() => AutoPrepStatus);
            StopRedoPreparationCommand = new DelegateCommand(Task.StopPreparation, () => Task.CanStopRedoPreparation)
                .ObservesProperty(() => AutoPrepStatus);
            // MeasurementHolesDisplayed is cleared before the search starts. FindLocationsAsync is
            // not awaited, so the lambda returns while the search runs.
            FindHolesCommand = new BusyLockAwareDelegateCommand(() => { MeasurementHolesDisplayed = false; Task.FindLocationsAsync(); }, () => Task.CanCreateTargetLocations, busyStatusController);
            PresetIceFilterCommand = new BusyLockAwareDelegateCommand(Task.PresetIceFilter, () => Task.CanChangeIceFilter, busyStatusController);
            // A null toggle value counts as false. The filter setting is always updated, but the
            // best foil hole selection runs only when a grid square image is available. The
            // command's own CanExecute is always true.
            SmartFilterCommand = new BusyLockAwareDelegateCommand<bool?>(async x =>
            {
                Task.UpdateSmartFilter(x.GetValueOrDefault());
                if (Task.IsGridSquareImageAvailable) { await Task.SelectBestFoilHolesAsync(x.GetValueOrDefault());}
            }, _ => true, busyStatusController);
            // The preview handlers get raw MouseEventArgs, which they need to capture and release
            // the mouse and drive the brush. The other two get the point on the image and handle
            // Ctrl, Shift, L and U clicks.
            PreviewMouseLeftButtonUpCommand = new DelegateCommand<MouseEventArgs>(OnPreviewMouseLeftButtonUp);
            MouseLeftButtonUpCommand = new DelegateCommand<Point?>(OnMouseLeftButtonUp);
            PreviewMouseLeftButtonDownCommand = new DelegateCommand<MouseEventArgs>(OnPreviewMouseLeftButtonDown);
            MouseLeftButtonDownCommand = new DelegateCommand<Point?>(OnMouseLeftButtonDown);
            MouseWheelCommand = new DelegateCommand<MouseWheelEventArgs>(OnMouseWheel);

            Task.TargetAreaSelectionDataViewChanged += Task_TargetAreaSelectionDataViewChanged;

            busyStatusController.IsBusyChanged += BusyStatusController_IsBusyChanged;

            // The brush state is checked here in CanExecute as well as in the cached flags.
            // Switching the brush therefore takes effect as soon as UpdateAllRibbonButtons
            // re-queries.
            SelectAllHolesCommand = new BusyLockAwareDelegateCommand(Task.SelectAllLocations, () => !SelectionBrushActivated && _canSelectAll, busyStatusController);
            UnselectAllHolesCommand = new BusyLockAwareDelegateCommand(Task.UnselectAllLocations, () => !SelectionBrushActivated && _canUnselectAll, busyStatusController);
            InvertHolesCommand = new BusyLockAwareDelegateCommand(Task.InvertSelection, () => !SelectionBrushActivated && _canInvertSelection, busyStatusController);
            // The point commands ignore a null point. Their CanExecute reads only the cached
            // allowed flag, never the point.
            AddHoleCommand = new BusyLockAwareDelegateCommand<Point?>(p => { if (p.HasValue) { Task.AddLocation(p.Value); } }, _ => _canAddLocation, busyStatusController);
            RemoveHoleCommand = new BusyLockAwareDelegateCommand<Point?>(p => { if (p.HasValue) { Task.RemoveLocation(p.Value); } }, _ => _canRemoveLocation, busyStatusController);
            MoveStageHereCommand = new BusyLockAwareDelegateCommand<Point?>(p => { if (p.HasValue) { Task.MoveStageHere(p.Value); } }, _ => _canMoveStageHere, busyStatusController);
            MoveStageHereAndAcquireCommand =
                new BusyLockAwareDelegateCommand<Point?>(p => { if (p.HasValue) { Task.MoveStageHereAndAcquireAsync(p.Value); } },
                                                         _ => _canMoveStageHereAndAcquire,
                                                         busyStatusController);
            MoveStageToLocationCommand = new BusyLockAwareDelegateCommand<Point?>(p => { if (p.HasValue) { Task.MoveStageToLocation(p.Value); } }, _ => _canMoveStageToLocation, busyStatusController);
            // The highlighting is moved to the location nearest the point first, because
            // SetIceFilterLowerBound takes no point and works from the current highlighting. A
            // null point does nothing.
            SetIceFilterLowerBoundCommand = new BusyLockAwareDelegateCommand<Point?>(p =>
                {
                    if (p == null) { return; }

                    Task.UpdateIceFilterHighlightingNearestTargetLocation(p.Value);
                    Task.SetIceFilterLowerBound();
                },
                CanUpdateIceFilterFromHighlighting, busyStatusController);
            SetIceFilterUpperBoundCommand = new BusyLockAwareDelegateCommand<Point?>(p =>
                {
                    if (p == null) { return; }

                    Task.UpdateIceFilterHighlightingNearestTargetLocation(p.Value);
                    Task.SetIceFilterUpperBound();
                },
                CanUpdateIceFilterFromHighlighting, busyStatusController);
            // A null checkbox value counts as false.
            RemoveHolesCloseToGridBarCommand = new DelegateCommand<bool?>(isChecked => Task.RemoveHolesCloseToGridBar(isChecked.GetValueOrDefault()));

            // Two handlers sit on the same event. One refreshes IsSessionWithManualSelection and
            // the ice filter commands; the other swaps the smart filter tooltip.
            Task.PropertyChanged += HoleSelectionOnPropertyChanged;
            Task.PropertyChanged += OnAutoPrepRunningChanged;

            Task.I0CalibrationInteractionRequested += Task_I0CalibrationInteractionRequested;
            Task.TaskActivated += Task_TaskActivated;
            Task.RedoConfirmationInteractionRequested += Task_RedoConfirmationInteractionRequested;
            // Binds the task's SelectionBrushActive and AutoPrepStatus two-way to the properties
            // of the same name here. Changes therefore reach these setters and their side effects:
            // OnSelectionBrushActivated and the ObservesProperty re-queries.
            this.Bind(Task).Property(x => x.SelectionBrushActive).To(x => x.SelectionBrushActivated).TwoWay();
            this.Bind(Task).Property(x => x.AutoPrepStatus).To(x => x.AutoPrepStatus).TwoWay();
            // Listens to this object's own PropertyChanged so it can react to CurrentMousePosition
            // and IsContextMenuOpen.
            PropertyChanged += OnPropertyChanged;
        }

        public AutoPrepStatus AutoPrepStatus
        {
            get => _autoPrepStatus;
            set => SetProperty(ref _autoPrepStatus, value);
        }

        public ISmartEpuViewModel SmartEpuViewModel
        {
            get => _smartEpuViewModel;
            set => SetProperty(ref _smartEpuViewModel, value);
        }

        /// <summary>
        /// True only while the view model is active and the task reports a manual selection
        /// session. It has no setter, so ResetProperties raises it again on every task property
        /// change.
        /// </summary>
        public bool IsSessionWithManualSelection => IsActive && Task.IsSessionWithManualSelection;

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every mouse move updates the ice filter highlighting. Only during a brush run is the
            // nearest location also sent to the brush, using the add or remove mode fixed at the
            // press.
            if (e.PropertyName == nameof(CurrentMousePosition))
            {
                Task.UpdateIceFilterHighlightingNearestTargetLocation(CurrentMousePosition);
                if (_trackingInProgress)
                {
                    Task.GetNearestLocation(CurrentMousePosition, _addingSelectionMode);
                }
            }
            else if (e.PropertyName == nameof(IsContextMenuOpen))
            {
                // CanUpdateIceFilterFromHighlighting depends on IsContextMenuOpen, so opening or
                // closing the menu must re-query both bound commands.
                SetIceFilterLowerBoundCommand.RaiseCanExecuteChanged();
                SetIceFilterUpperBoundCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Returns false while the brush is active or the point is null. With the menu closed any
        /// point is accepted, because the click path moves the highlighting itself. With the menu
        /// open, the task's CanHighlightIceFilter for that point decides. Example: menu open, brush
        /// off, task returns false, so the menu entries are disabled.
        /// </summary>
        private bool CanUpdateIceFilterFromHighlighting(Point? p)
        {
            if (SelectionBrushActivated) { return false; }
            if (!IsContextMenuOpen && p.HasValue) { return true; }
            return p.HasValue && Task.CanHighlightIceFilter(p.Value);
        }

        protected override bool IsAvailableInternal()
        {
            return Task.IsTaskAvailable();
        }
        /// <summary>
        /// Plain auto property that raises no PropertyChanged.
        /// </summary>
        public string StatusText { get; set; }

        /// <summary>
        /// Set from the view. Every change runs the highlighting and brush logic in
        /// OnPropertyChanged.
        /// </summary>
        public Point CurrentMousePosition
        {
            get => _currentMousePosition;
            set => SetProperty(ref _currentMousePosition, value);
        }

        /// <summary>
        /// Cleared when holes are searched and when the data view changes.
        /// </summary>
        public bool MeasurementHolesDisplayed
        {
            get => _measurementHolesDisplayed;
            set => SetProperty(ref _measurementHolesDisplayed, value);
        }

        public IHoleSelectionTask Task { get; }
        public DelegateCommand AcquireCommand { get; }
        public DelegateCommand AutoEucentricCommand { get; }
        public DelegateCommand<int?> SelectTargetLocationsCommand { get; }
        public DelegateCommand StopCommand { get; }
        public DelegateCommand NavigateNextSquare { get; }
        public DelegateCommand NavigatePreviousSquare { get; }
        public DelegateCommand FindHolesCommand { get; }
        public DelegateCommand PresetIceFilterCommand { get; }
        public DelegateCommand<bool?> SmartFilterCommand { get; }
        public DelegateCommand SelectAllHolesCommand { get; }
        public DelegateCommand UnselectAllHolesCommand { get; }
        public DelegateCommand InvertHolesCommand { get; }
        public DelegateCommand<Point?> AddHoleCommand { get; }
        public DelegateCommand<Point?> RemoveHoleCommand { get; }
        public DelegateCommand<Point?> MoveStageHereCommand { get; }
        public DelegateCommand<Point?> MoveStageHereAndAcquireCommand { get; }
        public DelegateCommand<Point?> MoveStageToLocationCommand { get; }
        public DelegateCommand<Point?> SetIceFilterLowerBoundCommand { get; }
        public DelegateCommand<Point?> SetIceFilterUpperBoundCommand { get; }
        public DelegateCommand StartPreparationCommand { get; }
        public DelegateCommand StopPreparationCommand { get; }
        public DelegateCommand RedoPreparationCommand { get; }
        public DelegateCommand StopRedoPreparationCommand { get; }
        public DelegateCommand<bool?> RemoveHolesCloseToGridBarCommand { get; }

        public DelegateCommand<MouseEventArgs> PreviewMouseLeftButtonUpCommand { get; }

        public DelegateCommand<Point?> MouseLeftButtonUpCommand { get; }

        public DelegateCommand<MouseEventArgs> PreviewMouseLeftButtonDownCommand { get; }

        public DelegateCommand<Point?> MouseLeftButtonDownCommand { get; }

        public DelegateCommand<MouseWheelEventArgs> MouseWheelCommand { get; }

        /// <summary>
        /// Refreshed on each data view change from the current grid square's microscope image.
        /// </summary>
        public bool IsMicroscopeImageAcquired
        {
            get => _isMicroscopeImageAcquired;
            set => SetProperty(ref _isMicroscopeImageAcquired, value);
        }

        /// <summary>
        /// Mirrors IsBusy of the busy controller.
        /// </summary>
        public bool IsInstrumentLocked
        {
            get => _isInstrumentLocked;
            set => SetProperty(ref _isInstrumentLocked, value);
        }

        /// <summary>
        /// A change runs OnSelectionBrushActivated, which stops the task's brush when it is
        /// switched off and refreshes all buttons.
        /// </summary>
        public bool SelectionBrushActivated
        {
            get => _selectionBrushActivated;
            set => SetProperty(ref _selectionBrushActivated, value, OnSelectionBrushActivated);
        }

        public bool DefineNumberOfHoles
        {
            get => _defineNumberOfHoles;
            // The async lambda becomes an Action, so the setter returns before
            // UpdateNumberOfHolesToSelectAsync finishes.
            set => SetProperty(ref _defineNumberOfHoles, value, async () => await OnDefineNumberOfTargetLocationsChanged(value));
        }

        public int NumberOfHolesToSelect
        {
            get => _numberOfHolesToSelect;
            // OnNumberOfHolesToSelectChanged() is called on every set to build the callback.
            // Example: setting 8 hands 8 through SelectTargetLocationsCommand to
            // UpdateNumberOfHolesToSelectAsync.
            set => SetProperty(ref _numberOfHolesToSelect, value, OnNumberOfHolesToSelectChanged());
        }

        public int MaximumAllowedNumberOfHolesToSelect
        {
            get => _maximumAllowedNumberOfHolesToSelect;
            // Loaded from configuration at construction, or 50 when the configuration returns
            // nothing.
            set => SetProperty(ref _maximumAllowedNumberOfHolesToSelect, value);
        }

        public bool IsPopupOpen
        {
            get => _isPopupOpen;
            set => SetProperty(ref _isPopupOpen, value);
        }

        public bool IsContextMenuOpen
        {
            get => _isContextMenuOpen;
            set => SetProperty(ref _isContextMenuOpen, value);
        }

        public string SmartFilterToolTipDescription
        {
            get => _smartFilterToolTipDescription;
            set => SetProperty(ref _smartFilterToolTipDescription, value);
        }

        /// <summary>
        /// Returns the callback rather than running it. The null-conditional call covers the
        /// constructor phase, before the command is created.
        /// </summary>
        private Action OnNumberOfHolesToSelectChanged()
        {
            return () =>
                {
                    SelectTargetLocationsCommand?.Execute(NumberOfHolesToSelect);
                };
        }

        /// <summary>
        /// Shows the prepare-all-running tooltip while the task's AutoPrepRunning is true, and the
        /// normal tooltip otherwise. Other property names are ignored.
        /// </summary>
        private void OnAutoPrepRunningChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(Task.AutoPrepRunning))
            {
                SmartFilterToolTipDescription = Task.AutoPrepRunning
                    ? Resources.HoleSelection_SmartFilter_PrepareAllRunning
                    : Resources.HoleSelection_SmartFilter_TooltipDescription;
            }
        }

        /// <summary>
        /// Re-queries every ribbon command and asks the task to re-raise its ribbon properties. It
        /// is called on busy changes and brush switches, since both feed many CanExecute checks.
        /// </summary>
        private void UpdateAllRibbonButtons()
        {
            AcquireCommand.RaiseCanExecuteChanged();
            NavigatePreviousSquare.RaiseCanExecuteChanged();
            NavigateNextSquare.RaiseCanExecuteChanged();
            AddHoleCommand.RaiseCanExecuteChanged();
            RemoveHoleCommand.RaiseCanExecuteChanged();
            InvertHolesCommand.RaiseCanExecuteChanged();
            SelectAllHolesCommand.RaiseCanExecuteChanged();
            AutoEucentricCommand.RaiseCanExecuteChanged();
            UnselectAllHolesCommand.RaiseCanExecuteChanged();
            MoveStageHereCommand.RaiseCanExecuteChanged();
            MoveStageHereAndAcquireCommand.RaiseCanExecuteChanged();
            MoveStageToLocationCommand.RaiseCanExecuteChanged();
            StopCommand.RaiseCanExecuteChanged();
            PresetIceFilterCommand.RaiseCanExecuteChanged();
            RemoveHolesCloseToGridBarCommand.RaiseCanExecuteChanged();
            Task.RaiseAllRibbonPropertiesChanged();
            PreparationRaiseCanExecuteChanged();
            FindHolesCommand.RaiseCanExecuteChanged();
            SmartFilterCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// These four commands also re-query through ObservesProperty on AutoPrepStatus. This call
        /// covers refreshes not caused by that property.
        /// </summary>
        private void PreparationRaiseCanExecuteChanged()
        {
            StartPreparationCommand.RaiseCanExecuteChanged();
            StopPreparationCommand.RaiseCanExecuteChanged();
            RedoPreparationCommand.RaiseCanExecuteChanged();
            StopRedoPreparationCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Each registration maps a use case action to a callback that receives whether the action
        /// is allowed. Where a command has no task property to check, the flag is cached before
        /// RaiseCanExecuteChanged so CanExecute sees the new value; the other callbacks only
        /// re-query. A null task registers nothing.
        /// </summary>
        protected override void RegisterActivationHandlers(IEnterableTask<LocationSelectionUseCaseAction> task)
        {
            if (task == null)
            {
                return;
            }

            task.RegisterActionActivationHandler(LocationSelectionUseCaseAction.AcquireImage, allowed =>
            {
                // The notification appears only when acquisition is refused because no grid square
                // is defined, and only the first time.
                if (!allowed && !Task.IsCurrentGridSquareDefined && !_imageAcquisitionNotAllowedMessageShown)
                {
                    _statusUpdateService.ReportNotification(Resources.LocationSelection_NoSquareSelected_Message);
                    _imageAcquisitionNotAllowedMessageShown = true;
                }

                AcquireCommand.RaiseCanExecuteChanged();
                Task.RaiseAllRibbonPropertiesChanged();
            });

            task.RegisterActionActivationHandler(LocationSelectionUseCaseAction.NavigateSquare, _ =>
                {
                    NavigatePreviousSquare.RaiseCanExecuteChanged();
                    NavigateNextSquare.RaiseCanExecuteChanged();
                    Task.RaiseAllRibbonPropertiesChanged();
                });
            task.RegisterActionActivationHandler(LocationSelectionUseCaseAction.AddLocation,
                allowed =>
                {
                    _canAddLocation = allowed;
                    AddHoleCommand.RaiseCanExecuteChanged();
                });
            task.RegisterActionActivationHandler(LocationSelectionUseCaseAction.RemoveLocation,
                allowed =>
                {
                    _canRemoveLocation = allowed;
                    RemoveHoleCommand.RaiseCanExecuteChanged();
                });
            task.RegisterActionActivationHandler(LocationSelectionUseCaseAction.SelectDeselectAll,
                allowed =>
                {
                    // The flags are stored already masked by the brush state. An allowed report
                    // while the brush is on stores false, and the flag stays false until this
                    // action is reported again, even after the brush is switched off.
                    _canInvertSelection = allowed && !SelectionBrushActivated;
                    InvertHolesCommand.RaiseCanExecuteChanged();
                    _canSelectAll = allowed && !SelectionBrushActivated;
                    SelectAllHolesCommand.RaiseCanExecuteChanged();
                    _canUnselectAll = allowed && !SelectionBrushActivated;
                    UnselectAllHolesCommand.RaiseCanExecuteChanged();
                });
            // Both eucentric actions refresh the same auto eucentric and stop commands and ignore
            // the allowed value.
            task.RegisterActionActivationHandler(LocationSelectionUseCaseAction.AcquireImageForEucentricAlignment,
                _=>
                    {
                        AutoEucentricCommand.RaiseCanExecuteChanged();
                        StopCommand.RaiseCanExecuteChanged();
                        Task.RaiseAllRibbonPropertiesChanged();
                    });
            task.RegisterActionActivationHandler(
                LocationSelectionUseCaseAction.EucentricAlignmentIsActive,
                _=>
                    {
                        AutoEucentricCommand.RaiseCanExecuteChanged();
                        StopCommand.RaiseCanExecuteChanged();
                        Task.RaiseAllRibbonPropertiesChanged();
                    });
            task.RegisterActionActivationHandler(LocationSelectionUseCaseAction.MoveStageHere,
                allowed =>
                {
                    _canMoveStageHere = allowed;
                    MoveStageHereCommand.RaiseCanExecuteChanged();
                });
            task.RegisterActionActivationHandler(LocationSelectionUseCaseAction.MoveStageHereAndAcquire,
                allowed =>
                {
                    _canMoveStageHereAndAcquire = allowed;
                    MoveStageHereAndAcquireCommand.RaiseCanExecuteChanged();
                });
            task.RegisterActionActivationHandler(LocationSelectionUseCaseAction.MoveStageToLocation,
                allowed =>
                {
                    _canMoveStageToLocation = allowed;
                    MoveStageToLocationCommand.RaiseCanExecuteChanged();
                });
            // Find holes, smart filter and ice filter preset all hang on this one action, and the
            // allowed value is ignored.
            task.RegisterActionActivationHandler(LocationSelectionUseCaseAction.CreateTargetLocationsAndSelectAutomatically,
                _ =>
                {
                    FindHolesCommand.RaiseCanExecuteChanged();
                    SmartFilterCommand.RaiseCanExecuteChanged();
                    PresetIceFilterCommand.RaiseCanExecuteChanged();
                    Task.RaiseAllRibbonPropertiesChanged();
                });

            task.RegisterActionActivationHandler(LocationSelectionUseCaseAction.AutoExactPreparation,
                allowed =>
                {
                    // Caches whether the current grid square may be prepared; both start and redo
                    // read it.
                    _currentGridSquarePrepared = allowed;
                    StartPreparationCommand.RaiseCanExecuteChanged();
                    RedoPreparationCommand.RaiseCanExecuteChanged();
                });
        }

        private void OnPreviewMouseLeftButtonUp(MouseEventArgs e)
        {
            // A source that is not a UIElement skips both the capture release and the brush
            // commit.
            if (!(e.Source is UIElement el))
            {
                return;
            }

            el.ReleaseMouseCapture();

            // Commits the brush run started on press, adding or removing by the mode recorded
            // then.
            if (_trackingInProgress)
            {
                StopSelectionBrush();
            }
        }

        private void OnMouseLeftButtonUp(Point? p)
        {
            // Shift+click first makes the task track the clicked point, then runs the remove
            // command if allowed.
            if (!p.HasValue) { return; }

            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                Task.TrackLocation(p.Value);
                if (RemoveHoleCommand.CanExecute(p))
                {
                    RemoveHoleCommand.Execute(p);
                }
            }
        }

        /// <summary>
        /// Runs before MouseLeftButtonDown in WPF's tunnelling order, so the Ctrl state and
        /// tracking are set before the click handlers run. Capturing the mouse keeps the release
        /// coming to this element even if the pointer leaves it. Every press starts a brush run,
        /// and without Ctrl it is a removing run.
        /// </summary>
        private void OnPreviewMouseLeftButtonDown(MouseEventArgs e)
        {
            if(!(e.Source is UIElement el))
            {
                return;
            }

            el.CaptureMouse();

            _addingSelectionMode = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            StartSelectionBrush();
        }

        private void OnMouseLeftButtonDown(Point? p)
        {
            if (!p.HasValue) { return; }

            // Ctrl takes precedence over L and U. Example: Ctrl and L held together take only the
            // add path. Adding is also skipped while the brush is active.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                Task.TrackLocation(p.Value);
                if (AddHoleCommand.CanExecute(p) && !SelectionBrushActivated)
                {
                    AddHoleCommand.Execute(p);
                }
            }
            else if (Keyboard.IsKeyDown(Key.L) && SetIceFilterLowerBoundCommand.CanExecute(p))
            {
                SetIceFilterLowerBoundCommand.Execute(p);
            }
            else if (Keyboard.IsKeyDown(Key.U) && SetIceFilterUpperBoundCommand.CanExecute(p))
            {
                SetIceFilterUpperBoundCommand.Execute(p);
            }
        }

        private void OnMouseWheel(MouseWheelEventArgs e)
        {
            // Shift+wheel resizes the brush, and Handled stops other wheel handling. Example:
            // Delta 240, two notches, grows the diameter by 48.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                e.Handled = true;
                Task.SelectionBrushDiameter += e.Delta / SelectionBrushZoomStep;
            }
        }

        private void StartSelectionBrush()
        {
            _trackingInProgress = true;
            // Sends the press position at once, so the point under the cursor counts before any
            // mouse move.
            Task.GetNearestLocation(CurrentMousePosition, _addingSelectionMode);
        }

        private void StopSelectionBrush()
        {
            // The wait cursor covers the commit. The finally block restores the cursor and ends
            // tracking even if the task throws, so later mouse moves do not continue a failed run.
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                if (_addingSelectionMode)
                {
                    Task.AddSelectedTargetLocations();
                }
                else
                {
                    Task.RemoveSelectedTargetLocations();
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
                _trackingInProgress = false;
            }
        }

        private void Task_I0CalibrationInteractionRequested(object sender, I0CalibrationEventArgs e)
        {
            MessageBoxNotification requestInfo = new()
            {
                Title = Resources.CalibrationNeededUserInteractionTitle,
                Content = Resources.CalibrationNeededUserInteractionContent,
                AllowedUserResponses = MessageBoxButton.YesNo
            };

            // Dispatcher.Invoke runs Raise synchronously on the UI thread, so the request may come
            // from another thread and UserResponse is read only after the call returns.
            Application.Current.Dispatcher.Invoke(() => CalibrationNeededUserInteractionRequest.Raise(requestInfo));

            // Only Yes lets the task continue without calibration; any other response leaves the
            // flag false.
            e.ContinueWithoutCalibration = requestInfo.UserResponse == MessageBoxResult.Yes;
        }

        private void Task_RedoConfirmationInteractionRequested(object sender, ConfirmationEventArgs e)
        {
            MessageBoxNotification requestInfo = new()
            {
                Title = Resources.RedoPreparationConfirmationDialog_Title,
                Content = Resources.RedoConfirmationDialog_Content,
                AllowedUserResponses = MessageBoxButton.OKCancel
            };

            // Raised on the calling thread without the dispatcher.
            RedoPreparationConfirmationInteractionRequest.Raise(requestInfo);

            // Only OK confirms; Cancel or any other response leaves Confirmed false.
            e.Confirmed = requestInfo.UserResponse == MessageBoxResult.OK;
        }

        private void Task_TargetAreaSelectionDataViewChanged(object sender, EventArgs e)
        {
            // should raise the canExecute event for all commands and to update the visible state
            RaiseCanExecuteChangedForAllBaseCommands();
            // A new view hides the measurement holes. The image flag follows the current grid
            // square's microscope image, reached through TargetAreaSelectionDataView,
            // CurrentGridSquareData and ImageDataModel.
            MeasurementHolesDisplayed = false;
            IsMicroscopeImageAcquired = Task.TargetAreaSelectionDataView.CurrentGridSquareData.ImageDataModel.MicroscopeImage != null;
        }

        private void BusyStatusController_IsBusyChanged(object sender, EventArgs e)
        {
            // Busy state feeds many CanExecute checks, so every button re-queries after the lock
            // flag is copied.
            IsInstrumentLocked = _busyStatusController.IsBusy;
            UpdateAllRibbonButtons();
        }

        private void Task_TaskActivated(object sender, EventArgs e)
        {
            // IsActive gates SelectTargetLocationsCommand and IsSessionWithManualSelection.
            IsActive = true;
        }

        private void HoleSelectionOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs for every task property change, whatever its name.
            ResetProperties();

            if (e.PropertyName == nameof(IHoleSelectionTask.IceFilterHighlighting))
            {
                // A highlighting change can alter CanHighlightIceFilter, so both bound commands
                // re-query.
                SetIceFilterLowerBoundCommand.RaiseCanExecuteChanged();
                SetIceFilterUpperBoundCommand.RaiseCanExecuteChanged();
            }
        }

        private void ResetProperties()
        {
            RaisePropertyChanged(nameof(IsSessionWithManualSelection));
        }

        private void OnSelectionBrushActivated()
        {
            // Switching the brush off tells the task to stop it. Either way all buttons re-query,
            // because select, invert, add and ice filter checks depend on the brush.
            if (!SelectionBrushActivated)
            {
                Task.StopSelectionBrush();
            }
            UpdateAllRibbonButtons();
        }

        private async Task OnDefineNumberOfTargetLocationsChanged(bool value)
        {
            // Switching off calls the overload without a count; switching on passes the current
            // NumberOfHolesToSelect.
            if (!value) { await Task.UpdateNumberOfHolesToSelectAsync(); }
            else { await Task.UpdateNumberOfHolesToSelectAsync(NumberOfHolesToSelect); }
        }

        private void InitializeFastScreeningSettings()
        {
            int? maximumNumber = _configHelper.GetIntFromConfig("FastScreeningLocationSelection", "MaximumAllowedNumberOfLocationsToSelect");
            // The maximum comes from the FastScreeningLocationSelection configuration section, or
            // 50 when that returns null. It is set before RefreshNumberOfHoles, which caps the
            // default count with it.
            MaximumAllowedNumberOfHolesToSelect = maximumNumber ?? 50;
            RefreshNumberOfHoles();
        }

        private void RefreshNumberOfHoles()
        {
            // A missing current session counts as not defined.
            var isDefinedInSession = EpuDataService.CurrentSession?.NumberOfTargetLocationsToSelect != null;

            _defineNumberOfHoles = isDefinedInSession;
            // Example: maximum 3 gives an initial 3; maximum 50 gives the default 5.
            var maximumNumberOfInitialHoles = InitialNumberOfHolesToSelect > MaximumAllowedNumberOfHolesToSelect ? MaximumAllowedNumberOfHolesToSelect : InitialNumberOfHolesToSelect;
            NumberOfHolesToSelect = isDefinedInSession ? EpuDataService.CurrentSession.NumberOfTargetLocationsToSelect.Value : maximumNumberOfInitialHoles;
        }

        /// <summary>
        /// A second call returns at once. The task and busy controller handlers are removed only
        /// when disposing is true, and base.Dispose runs once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                Task.PropertyChanged -= HoleSelectionOnPropertyChanged;
                Task.PropertyChanged -= OnAutoPrepRunningChanged;
                Task.TargetAreaSelectionDataViewChanged -= Task_TargetAreaSelectionDataViewChanged;
                _busyStatusController.IsBusyChanged -= BusyStatusController_IsBusyChanged;
                Task.I0CalibrationInteractionRequested -= Task_I0CalibrationInteractionRequested;
                Task.TaskActivated -= Task_TaskActivated;
                Task.RedoConfirmationInteractionRequested -= Task_RedoConfirmationInteractionRequested;
            }

            _disposed = true;

            base.Dispose(disposing);
        }
    }
}
