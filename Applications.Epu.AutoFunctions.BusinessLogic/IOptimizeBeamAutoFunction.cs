using System;
using System.Windows;
using Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.AutoFunctions;

namespace Applications.Epu.AutoFunctions.BusinessLogic
{
  /// <summary>
  /// Adds resume and cancel control, a can-stop change event, and events marking when a vacuum
  /// pixel position is requested.
  /// </summary>
  public interface IOptimizeBeamAutoFunction : IAutoFunction
  {
    event EventHandler<bool> CanStopChanged;
    /// <summary>
    /// Paired with StopRequestingVacuumPosition; the answer comes through SetVacuumPixelPosition.
    /// </summary>
    event EventHandler StartRequestingVacuumPosition;
    event EventHandler StopRequestingVacuumPosition;
    void ResumeOptimizeBeam();
    void CancelOptimizeBeam();

    /// <summary>
    /// Sets the latest user selected pixel coordinates where the vacuum has been found to exist, or null if not.
    /// </summary>
    /// <param name="point">Image pixel coordinates where the vacuum is found. If null, it indicates the vacuum should not be used</param>
    void SetVacuumPixelPosition(Point? point);
  }
}
