/*
 * Checks that calling OnAutomaticPlacementAutoFocusUpdated through the interface raises
 * AutomaticPlacementAutoFocusUpdated, with event arguments that carry the value passed in.
 */
using Applications.Epu.Datamodel;
using Applications.Epu.HealthMonitoring.Types;
using Xunit;

namespace Tests.HealthMonitoring
{
    public class HealthMonitorTemplateDefinitionEventsTests
    {
        [Fact]
        public void OnAutomaticPlacementAutoFocusUpdated_RaisesEventWithValue()
        {
            IHealthMonitorTemplateDefinitionEvents events = new HealthMonitorTemplateDefinitionEvents();
            // Stays null unless the handler runs, so NotNull shows that the event was raised.
            AutoPlaceAutoFocusUpdateEventArgs received = null;
            events.AutomaticPlacementAutoFocusUpdated += (s, e) => received = e;

            events.OnAutomaticPlacementAutoFocusUpdated(true);

            Assert.NotNull(received);
            Assert.True(received.AutoPlacement);
        }
    }
}
