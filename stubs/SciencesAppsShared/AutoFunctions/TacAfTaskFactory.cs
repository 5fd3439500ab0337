// Stand-in for the SciencesAppsShared auto-function tasks: creates the auto-function tasks on the demo microscope.
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Tasks;

namespace Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Tasks
{
    public class TacAfTaskFactory : ITaskFactory
    {
        public IAutoEucentricHeightBeamTiltTask CreateAutoEucentricHeightBeamTiltTask() =>
            new AutoEucentricHeightBeamTiltTask(OmpFactory.Instrument.Stage);
    }
}
