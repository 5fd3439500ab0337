// Stand-in for the SciencesAppsShared auto-function tasks: sets the preset's optics on the demo microscope and
// acquires an image with the given acquisition task factory.
using Applications.SciencesAppsShared.Types.Services;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Services;
using Rendario.Applications.Common.Tasks;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Tasks
{
    public class TaskExecutionService : ITaskExecutionService
    {
        public MicroscopeImage AcquireCcdImage(Optics optics, Acquisition acquisition, string presetName, IAcquireImageTaskFactory acquireImageTaskFactory,
            bool useLowDose, AcquireCcdImageOptions options, IStatusUpdateService statusUpdateService, object owner, bool keepColumnValvesOpen,
            IAutomateColumnValvesService automateColumnValvesService)
        {
            statusUpdateService?.ReportStatus($"Acquiring a {presetName} image.");
            OmpFactory.Instrument.CurrentOptics = new Optics(optics);
            var task = acquireImageTaskFactory.CreateAcquireImageTask();
            task.AcquisitionSettings = acquisition;
            return task.WaitForResult();
        }
    }
}
