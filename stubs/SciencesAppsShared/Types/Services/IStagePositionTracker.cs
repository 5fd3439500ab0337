// Stand-in for the SciencesAppsShared microscope services: follows where the stage is.
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.Types.Services
{
    public interface IStagePositionTracker
    {
        StagePosition GetLastStagePosition();
    }
}
