// Stand-in for the SciencesAppsShared microscope configuration: the presets stored on the demo microscope.
using System.Collections.Generic;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Services;

namespace Applications.SciencesAppsShared.Types.MicroscopeConfig
{
    public class MicroscopeConfigRepository : IMicroscopeConfigRepository
    {
        public MicroscopeSettings GetSettingsForPreset(string presetName) => OmpFactory.Instrument.Presets[presetName];

        public IDictionary<string, MicroscopeSettings> GetAvailablePresets() =>
            new Dictionary<string, MicroscopeSettings>(OmpFactory.Instrument.Presets);
    }
}
