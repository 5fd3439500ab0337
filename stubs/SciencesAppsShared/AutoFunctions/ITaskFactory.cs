// Stand-in for the SciencesAppsShared auto-function tasks: creates the auto-function tasks that act on the microscope.
using Rendario.Applications.Common.Tasks;

namespace Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Tasks
{
    public interface ITaskFactory
    {
        IAutoEucentricHeightBeamTiltTask CreateAutoEucentricHeightBeamTiltTask();
    }
}
