// Stand-in for the SciencesAppsShared microscope services: where the demo microscope's stage moved last.
using Rendario.Applications.Common.Omp.Interface;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.Types.Services
{
    public class StagePositionTracker : IStagePositionTracker
    {
        public StagePosition GetLastStagePosition() => OmpFactory.Instrument.Stage.Position;
    }
}
