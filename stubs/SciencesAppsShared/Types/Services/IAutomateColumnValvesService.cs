// Stand-in for the SciencesAppsShared microscope services: opens and closes the column valves around acquisitions (no member used here).
namespace Applications.SciencesAppsShared.Types.Services
{
    public interface IAutomateColumnValvesService
    {
    }
}
