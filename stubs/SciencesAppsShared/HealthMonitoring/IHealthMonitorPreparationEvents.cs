// Stand-in for the SciencesAppsShared health monitoring: the events of the health monitor's preparation (none used here).
namespace Applications.SciencesAppsShared.HealthMonitoring.Events
{
    public interface IHealthMonitorPreparationEvents
    {
    }
}
