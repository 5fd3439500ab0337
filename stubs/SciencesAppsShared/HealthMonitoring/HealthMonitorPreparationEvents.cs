// Stand-in for the SciencesAppsShared health monitoring: the events of the health monitor's preparation; nothing of it
// is used here, so it has none.
namespace Applications.SciencesAppsShared.HealthMonitoring.Events
{
    public class HealthMonitorPreparationEvents : IHealthMonitorPreparationEvents
    {
    }
}
