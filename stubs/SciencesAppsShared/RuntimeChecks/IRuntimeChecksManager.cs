// Stand-in for the SciencesAppsShared runtime checks: the checks that watch the microscope while the program runs.
using System;

namespace Applications.SciencesAppsShared.RuntimeChecks.BusinessLogic.Interfaces
{
    public interface IRuntimeChecksManager
    {
        IDisposable SuspendRuntimeCheck(string runtimeCheckId);
    }
}
