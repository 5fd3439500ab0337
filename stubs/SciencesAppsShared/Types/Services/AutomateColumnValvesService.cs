// Stand-in for the SciencesAppsShared microscope services: the service that opens and closes the column valves around
// acquisitions; nothing of it is used here, so it does nothing.
namespace Applications.SciencesAppsShared.Types.Services
{
    public class AutomateColumnValvesService : IAutomateColumnValvesService
    {
    }
}
