// Stand-in for the SciencesAppsShared microscope services: moves optics between the presets and the microscope.
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.Types.Services
{
    public interface IOpticsSettingsService
    {
        Optics GetOpticsFromSettingsFile(string presetName);
        void SetOptics(string presetName);
        Optics GetOptics(string presetName);
    }
}
