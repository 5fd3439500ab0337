/*
 * Gives publishers one place to announce an automatic-placement flag: calling the method wraps the
 * boolean in event arguments and passes them to all current subscribers, with this object as
 * sender.
 */
using System;
using Applications.Epu.Datamodel;

namespace Applications.Epu.HealthMonitoring.Types
{
  public interface IHealthMonitorTemplateDefinitionEvents
  {
    event EventHandler<AutoPlaceAutoFocusUpdateEventArgs> AutomaticPlacementAutoFocusUpdated;
    void OnAutomaticPlacementAutoFocusUpdated(bool autoPlacement);
  }

  public class HealthMonitorTemplateDefinitionEvents : IHealthMonitorTemplateDefinitionEvents
  {
    public event EventHandler<AutoPlaceAutoFocusUpdateEventArgs> AutomaticPlacementAutoFocusUpdated;

    public void OnAutomaticPlacementAutoFocusUpdated(bool autoPlacement)
    {
      // If nothing has subscribed, the null-conditional skips the call, so nothing happens; each
      // call builds new arguments.
      AutomaticPlacementAutoFocusUpdated?.Invoke(this, new AutoPlaceAutoFocusUpdateEventArgs(autoPlacement));
    }
  }
}
