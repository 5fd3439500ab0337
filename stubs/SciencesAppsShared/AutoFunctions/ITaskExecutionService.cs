// Stand-in for the SciencesAppsShared auto-function tasks: runs acquisitions on the microscope.
using Applications.SciencesAppsShared.Types.Services;
using Rendario.Applications.Common.Services;
using Rendario.Applications.Common.Tasks;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Tasks
{
    public interface ITaskExecutionService
    {
        MicroscopeImage AcquireCcdImage(Optics optics, Acquisition acquisition, string presetName, IAcquireImageTaskFactory acquireImageTaskFactory,
            bool useLowDose, AcquireCcdImageOptions options, IStatusUpdateService statusUpdateService, object owner, bool keepColumnValvesOpen,
            IAutomateColumnValvesService automateColumnValvesService);
    }
}
