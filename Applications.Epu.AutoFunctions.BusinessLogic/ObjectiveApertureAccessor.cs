/*
 * Wraps the instrument's objective aperture mechanism and exposes its selection as plain strings.
 * The mechanism is looked up once, at construction, and its events are turned into this class's
 * own events. The list of available apertures always ends with the "[None]" entry, which is also
 * the reported selection when nothing is selected. Lock and UnLock switch a flag: while it is set,
 * selection changes are not announced, but enable changes still are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Applications.SciencesAppsShared.Types.Helpers;
using Rendario.Applications.Common.Omp.Interface;

namespace Applications.Epu.AutoFunctions.BusinessLogic;

public class ObjectiveApertureAccessor : IObjectiveApertureAccessor
{
    /// <summary>
    /// Reported as the selection when the mechanism has no selected aperture, and appended as the
    /// last entry of AvailableObjectiveApertures.
    /// </summary>
    public const string NoneSelectedObjectiveAperture = "[None]";
    private bool isLocked;

    public ObjectiveApertureAccessor()
    {
        // Resolved once, so the accessor keeps observing this same mechanism instance for its
        // whole lifetime.
        ObjectiveAperture = GetObjectiveAperture();

        ObjectiveAperture.SelectedApertureChanged += ObjectiveAperture_SelectedApertureChanged;
        ObjectiveAperture.ApertureMechanismStateChanged += ObjectiveAperture_ApertureMechanismStateChanged;
    }

    private IApertureMechanism ObjectiveAperture { get; }

    public void Lock()
    {
        isLocked = true;
        OnLockChanged(this, isLocked);
    }

    public void UnLock()
    {
        isLocked = false;
        OnLockChanged(this, isLocked);
    }

    public event EventHandler<bool> OnEnableChanged = delegate { };
    public event EventHandler<string> OnSelectedObjectiveApertureChanged = delegate { };

    public event EventHandler<bool> OnLockChanged = delegate { };

    public string SelectedObjectiveAperture => ObjectiveAperture.SelectedAperture?.Name ?? NoneSelectedObjectiveAperture;

    public IList<string> AvailableObjectiveApertures
    {
        get
        {
            // Example: a mechanism holding apertures "A" and "B" yields ["A", "B", "[None]"]. A
            // new list is built on every read, so callers can change it without affecting the
            // accessor.
            var list = ObjectiveAperture.Apertures.Select(x => x.Name).ToList();
            list.Add(NoneSelectedObjectiveAperture);
            return list.ToList();
        }
    }

    /// <summary>
    ///     Gets a value indicating whether aperture is enabled for changing.
    /// </summary>
    public bool IsEnabled => ObjectiveAperture.State != ApertureMechanismState.Unknown;

    /// <summary>
    /// Gets a value indicating whether this instance is locked. Meaning the aperture cannot be changed from UI
    /// </summary>
    public bool IsLocked => isLocked;

    private void ObjectiveAperture_ApertureMechanismStateChanged(object sender, ApertureMechanismStateChangedEventArgs e)
    {
        // The handler can receive events for other mechanisms, and only objective aperture events
        // are forwarded.
        if (e.MechanismId != ApertureMechanismId.ObjectiveAperture)
        {
            return;
        }

        // Uses the same rule as IsEnabled: any state other than Unknown counts as enabled.
        OnEnableChanged(this, e.State != ApertureMechanismState.Unknown);
    }

    private void ObjectiveAperture_SelectedApertureChanged(object sender, EventArgs e)
    {
        // Locking only silences the notification, and SelectedObjectiveAperture still returns the
        // live value from the mechanism.
        if (isLocked)
        {
            return;
        }

        OnSelectedObjectiveApertureChanged(this, SelectedObjectiveAperture);
    }

    private IApertureMechanism GetObjectiveAperture()
    {
        // Picks the first mechanism whose Id is the objective aperture.
        return OmpFactory.Instrument.Column.ApertureMechanisms.FirstOrDefault(x => x.Id == ApertureMechanismId.ObjectiveAperture);
    }
}
