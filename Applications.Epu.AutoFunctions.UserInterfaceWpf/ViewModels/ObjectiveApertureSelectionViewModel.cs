using Applications.Epu.AutoFunctions.BusinessLogic;
using Applications.SciencesAppsShared.InfrastructureWpf.ViewModels;
using Rendario.Applications.Common.Services;
using Prism.Commands;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Applications.SciencesAppsShared.Types.Helpers;
using TemApp.Core.Utilities.Extensions;
using System.Linq;

namespace Applications.Epu.AutoFunctions.UserInterfaceWpf.ViewModels {
  /// <summary>
  /// View model for choosing an objective aperture and applying it to the instrument. It keeps the
  /// choice in sync with the shared IObjectiveApertureSelection.
  /// </summary>
  public class ObjectiveApertureSelectionViewModel : ViewModelBase {

    #region Declarations
    private IObjectiveApertureSelection ObjectiveApertureSelection { get; }
    private IObjectiveApertureAccessor ObjectiveApertureAccessor { get; }
    private IObjectiveApertureOperator ObjectiveApertureOperator { get; }
    private IInstrumentLockService InstrumentLockService { get; }
    private object instrumentLock;

    /// <summary>
    /// Sentinel entry that means "retract". It is also shown as-is, without a unit.
    /// </summary>
    public const string NoneSelectedObjectiveAperture = "[None]";
    #endregion


    #region Constructor
    public ObjectiveApertureSelectionViewModel(IObjectiveApertureAccessor objectiveApertureAccessor, IObjectiveApertureSelection objectiveApertureSelection, 
      IObjectiveApertureOperatorFactory objectiveApertureOperatorFactory, IInstrumentLockService instrumentLockService) {
      ObjectiveApertureSelection = objectiveApertureSelection.ThrowWhenNull(nameof(objectiveApertureSelection));
      ObjectiveApertureAccessor = objectiveApertureAccessor.ThrowWhenNull(nameof(objectiveApertureAccessor));
      InstrumentLockService = instrumentLockService.ThrowWhenNull(nameof(instrumentLockService));
      objectiveApertureOperatorFactory.ThrowWhenNull(nameof(objectiveApertureOperatorFactory));
      ObjectiveApertureOperator = objectiveApertureOperatorFactory.Create().ThrowWhenNull(nameof(ObjectiveApertureOperator));
      // Since the objective aperture operator is not used to get the available apertures, this is fine
      ObjectiveApertureOperator.IgnoreDisabledCheck();

      // The command runs on the thread pool so that inserting or retracting the aperture does not
      // block the UI. It is created before the settings are read, because setting
      // SelectedObjectiveAperture ends up raising CanExecuteChanged on this command.
      SetObjectiveApertureCommand = new DelegateCommand(() => {
        Task.Run(SetObjectiveAperture);
      }, () => CanSetObjectiveAperture);

      // Keys are the raw aperture names used by the accessor and the operator. Values are display
      // labels, so "50" becomes "50 µm" and "[None]" stays as it is. Duplicate names would make
      // ToDictionary throw.
      AvailableObjectiveApertures = ObjectiveApertureAccessor.AvailableObjectiveApertures
        .ToDictionary(
          aperture => aperture, 
          aperture => aperture.Equals(NoneSelectedObjectiveAperture) ? aperture : $"{aperture} µm");
      // The current state is read before the event handlers are attached.
      SetCurrentObjectiveApertureSettings();

      InstrumentLockService.LockStateChanged += InstrumentLockService_LockStateChanged;
      ObjectiveApertureAccessor.OnLockChanged += ObjectiveApertureAccessor_OnLockChanged;
      ObjectiveApertureAccessor.OnSelectedObjectiveApertureChanged += ObjectiveApertureAccessor_OnSelectedObjectiveApertureChanged;
    }
    #endregion


    #region Properties
    /// <summary>
    /// Gets and sets the selected Objective Aperture
    /// </summary>
    public string SelectedObjectiveAperture {
      get => GetProperty<string>();
      set => SetProperty(value, null, OnObjectiveApertureChanged);
    }

    /// <summary>
    /// Gets and sets the actually inserted Objective Aperture
    /// </summary>
    public string InsertedObjectiveAperture { get => GetProperty<string>(); set => SetProperty(value); }

    /// <summary>
    /// Gets and sets if the select & set buttons aren't disabled
    /// </summary>
    public bool CanSetObjectiveAperture { get => GetProperty<bool>(); set => SetProperty(value); }

    /// <summary>
    /// Gets and sets the GUI tooltip for the Objective Aperture selection and set operations
    /// </summary>
    public string ApertureToolTip { get => GetProperty<string>(); set => SetProperty(value); }

    /// <summary>
    /// Gets if the objective aperture is currently being inserted / retracted
    /// </summary>
    public bool IsLocked { get => GetProperty<bool>(); set => SetProperty(value); }

    /// <summary>
    /// Shareable object that holds the available objective apertures
    /// </summary>
    public Dictionary<string, string> AvailableObjectiveApertures { get; }


    /// <summary>
    /// Holds the function that sets the selected objective aperture
    /// </summary>
    public DelegateCommand SetObjectiveApertureCommand { get; }
    #endregion


    #region Methods
    /// <summary>
    /// Updates the selected and inserted objective aperture properties with the current sidecar settings
    /// </summary>
    public void SetCurrentObjectiveApertureSettings() {
      // Saving the current objective aperture
      InsertedObjectiveAperture = ObjectiveApertureAccessor.SelectedObjectiveAperture;
      // Setting this property runs OnObjectiveApertureChanged, which republishes the selection and
      // re-evaluates the set button.
      SelectedObjectiveAperture = InsertedObjectiveAperture;
      // Providing the aperture to other interested objects
      ObjectiveApertureSelection.UserSelectedObjectiveAperture = InsertedObjectiveAperture;
    }

    /// <summary>
    /// Checks if the select and set buttons should be disabled and updates the set button's tool tip accordingly
    /// </summary>
    private void UpdateCanSetObjectiveAperture() {
      // The order of the checks decides the tooltip: an instrument lock outranks an aperture
      // exchange, which outranks "already in place". Setting is enabled only when the accessor's
      // aperture differs from the user's choice.
      if (InstrumentLockService.IsLocked()) {
        ApertureToolTip = "Instrument is locked";
        CanSetObjectiveAperture = false;
      } else if (ObjectiveApertureAccessor.IsLocked) {
        ApertureToolTip = "Aperture is being exchanged";
        CanSetObjectiveAperture = false;
      } else if (ObjectiveApertureAccessor.SelectedObjectiveAperture == ObjectiveApertureSelection.UserSelectedObjectiveAperture) {
        ApertureToolTip = SelectedObjectiveAperture == NoneSelectedObjectiveAperture ? "The Objective Aperture is already retracted"
          : "Selected Objective Aperture is already inserted";
        CanSetObjectiveAperture = false;
      } else {
        ApertureToolTip = null;
        CanSetObjectiveAperture = true;
      }
      // The command does not re-query on its own, so the button state updates only here.
      SetObjectiveApertureCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Sets the selected objective aperture
    /// </summary>
    private void SetObjectiveAperture() {
      // The instrument lock is taken before the aperture lock. The finally block releases them in
      // reverse order, even if the operator throws.
      try {
        instrumentLock = InstrumentLockService.Lock("ObjectiveApertureSelectionViewModel");
        ObjectiveApertureAccessor.Lock();
        // The shared selection is used, not the local property. "[None]" retracts the aperture,
        // and any other value is passed on as an aperture name.
        if (ObjectiveApertureSelection.UserSelectedObjectiveAperture == NoneSelectedObjectiveAperture) {
          ObjectiveApertureOperator.RetractObjectiveAperture();
        } else {
          ObjectiveApertureOperator.InsertObjectiveAperture(ObjectiveApertureSelection.UserSelectedObjectiveAperture);
        }
      } finally {
        ObjectiveApertureAccessor.UnLock();
        InstrumentLockService.Unlock(ref instrumentLock);
      }
    }

    /// <summary>
    /// Gets triggered when the objective aperture changed and updates global and local properties
    /// </summary>
    private void OnObjectiveApertureChanged((string oldValue, string newValue) update) {
      // Re-getting the inserted objective aperture on change just to be sure
      InsertedObjectiveAperture = ObjectiveApertureAccessor.SelectedObjectiveAperture;
      // Providing the aperture to other interested objects
      ObjectiveApertureSelection.UserSelectedObjectiveAperture = update.newValue;
      UpdateCanSetObjectiveAperture();
    }

    /// <summary>
    /// Gets called if the current objective aperture changed and updates properties and objectives
    /// </summary>
    private void ObjectiveApertureAccessor_OnSelectedObjectiveApertureChanged(object sender, string e) {
      // An aperture change reported by the accessor overrides the user's pending choice, both in
      // the UI and in the shared selection.
      InsertedObjectiveAperture = ObjectiveApertureAccessor.SelectedObjectiveAperture;
      SelectedObjectiveAperture = e;
      ObjectiveApertureSelection.UserSelectedObjectiveAperture = e;
      UpdateCanSetObjectiveAperture();
    }

    /// <summary>
    /// Gets called if the OAC is being locked / unlocked and updates properties and GUI
    /// </summary>
    private void ObjectiveApertureAccessor_OnLockChanged(object sender, bool e) {
      IsLocked = e;
      // A lock change can mean an exchange just finished, so the inserted aperture is read again.
      InsertedObjectiveAperture = ObjectiveApertureAccessor.SelectedObjectiveAperture;
      UpdateCanSetObjectiveAperture();
    }

    /// <summary>
    /// The lock state of the Instrument Lock Service has changed and the instrument lock handling should be updated
    /// </summary>
    private void InstrumentLockService_LockStateChanged(object sender, EventArgs args) {
      // Re-evaluating the button's status
      UpdateCanSetObjectiveAperture();
    }
    #endregion
  }
}
