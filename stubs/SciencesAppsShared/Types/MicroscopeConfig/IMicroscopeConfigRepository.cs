// Stand-in for the SciencesAppsShared microscope configuration: the microscope's presets, keyed by their names.
using System.Collections.Generic;
using Rendario.Applications.Common.Services;

namespace Applications.SciencesAppsShared.Types.MicroscopeConfig
{
    public interface IMicroscopeConfigRepository
    {
        MicroscopeSettings GetSettingsForPreset(string presetName);
        IDictionary<string, MicroscopeSettings> GetAvailablePresets();
    }
}
