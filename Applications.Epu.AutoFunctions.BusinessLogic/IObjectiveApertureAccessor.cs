/*
 * Read-only view of the objective aperture state: the selected aperture, the apertures available,
 * enabled and locked flags, events raised when these change, and Lock/UnLock calls.
 */
using System;
using System.Collections.Generic;

namespace Applications.Epu.AutoFunctions.BusinessLogic
{
  public interface IObjectiveApertureAccessor
  {
    string SelectedObjectiveAperture { get; }
    IList<string> AvailableObjectiveApertures { get; }
    bool IsEnabled { get; }
    bool IsLocked { get; }

    event EventHandler<bool> OnEnableChanged;
    event EventHandler<string> OnSelectedObjectiveApertureChanged;
    event EventHandler<bool> OnLockChanged;

    void Lock();
    void UnLock();
  }
}
