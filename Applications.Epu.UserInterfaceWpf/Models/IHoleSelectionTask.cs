/*
 * Contract between the hole selection screen and its model. The Can* and Is* properties tell the
 * view which commands to enable, and property change notifications let bindings refresh them. The
 * interaction events ask the view for an operator answer, which handlers write back into the
 * settable flag of the event arguments. Methods that take a point receive WPF points with double
 * coordinates.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Applications.Epu.UseCases;

namespace Applications.Epu.UserInterfaceWpf.Models
{
    /// <summary>The hole selection of a grid square: image, foil hole locations, ice filter, selection brush and preparation.</summary>
    public interface IHoleSelectionTask : INotifyPropertyChanged
    {
        event EventHandler TargetAreaSelectionDataViewChanged;

        /// <summary>
        /// A handler sets ContinueWithoutCalibration; the raiser holds the same arguments object,
        /// so it can read the answer after the event returns.
        /// </summary>
        event EventHandler<I0CalibrationEventArgs> I0CalibrationInteractionRequested;

        event EventHandler TaskActivated;

        /// <summary>
        /// A handler answers by setting Confirmed on the arguments.
        /// </summary>
        event EventHandler<ConfirmationEventArgs> RedoConfirmationInteractionRequested;

        bool CanAcquire { get; }

        bool CanPerformAutoEucentric { get; }

        bool CanNavigatePreviousNext { get; }

        bool CanStopAutoFunction { get; }

        bool CanStartPreparation { get; }

        bool CanStopPreparation { get; }

        bool CanStopRedoPreparation { get; }

        bool CanCreateTargetLocations { get; }

        bool CanChangeIceFilter { get; }

        bool IsGridSquareImageAvailable { get; }

        ITargetAreaSelectionDataView TargetAreaSelectionDataView { get; }

        bool SelectionBrushActive { get; set; }

        double SelectionBrushDiameter { get; set; }

        AutoPrepStatus AutoPrepStatus { get; set; }

        bool AutoPrepRunning { get; }

        bool IsSessionWithManualSelection { get; }

        bool IsCurrentGridSquareDefined { get; }

        bool IceFilterHighlighting { get; }

        Task AcquireImageAsync();

        void StartAutoEucentric();

        /// <summary>
        /// The count is optional; calling without it passes null.
        /// </summary>
        Task UpdateNumberOfHolesToSelectAsync(int? numberOfHolesToSelect = null);

        void NavigatePreviousSquare();

        void NavigateNextSquare();

        void StopAutoFunction();

        Task StartPreparationAsync(bool redo);

        void StopPreparation();

        Task FindLocationsAsync();

        void PresetIceFilter();

        void UpdateSmartFilter(bool enabled);

        Task SelectBestFoilHolesAsync(bool enabled);

        void SelectAllLocations();

        void UnselectAllLocations();

        void InvertSelection();

        void AddLocation(Point point);

        void RemoveLocation(Point point);

        void MoveStageHere(Point point);

        Task MoveStageHereAndAcquireAsync(Point point);

        void MoveStageToLocation(Point point);

        void UpdateIceFilterHighlightingNearestTargetLocation(Point point);

        void SetIceFilterLowerBound();

        void SetIceFilterUpperBound();

        bool CanHighlightIceFilter(Point point);

        void RemoveHolesCloseToGridBar(bool remove);

        bool IsTaskAvailable();

        void TrackLocation(Point point);

        void GetNearestLocation(Point point, bool addingSelectionMode);

        void AddSelectedTargetLocations();

        void RemoveSelectedTargetLocations();

        void StopSelectionBrush();

        void RaiseAllRibbonPropertiesChanged();
    }
}
