// Stand-in for the maker's shared types (Applications.SciencesAppsShared.Types.Helpers): questions about the microscope,
// answered from the demo microscope.
using Rendario.Applications.Common.Omp.Interface;

namespace Applications.SciencesAppsShared.Types.Helpers
{
    public static class MicroscopeServiceHelpers
    {
        public static bool IsTundraSystem()
        {
            return OmpFactory.Instrument.SystemType == "Tundra";
        }
    }
}
