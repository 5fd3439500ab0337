// Stand-in for the SciencesAppsShared microscope services: the demo microscope's presets and current optics;
// SetOptics applies a preset's optics to the microscope, GetOptics stores the microscope's optics in a preset.
using Rendario.Applications.Common.Omp.Interface;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.Types.Services
{
    public class OpticsSettingsService : IOpticsSettingsService
    {
        public Optics GetOpticsFromSettingsFile(string presetName) => new Optics(OmpFactory.Instrument.Presets[presetName].Optics);

        public void SetOptics(string presetName) => OmpFactory.Instrument.CurrentOptics = GetOpticsFromSettingsFile(presetName);

        public Optics GetOptics(string presetName) =>
            OmpFactory.Instrument.Presets[presetName].Optics = new Optics(OmpFactory.Instrument.CurrentOptics);
    }
}
