using Rendario.Applications.Common.Omp.Interface.ExperimentSettings;
using Rendario.Applications.Common.Services;

namespace Applications.Epu.Datamodel
{
    public interface ISample
    {
        FilterHolesSettings FilterHolesSettings { get; }
        GridType GridType { get; }

        MicroscopeSettings GetMicroscopeSettings(ExperimentSettingsId id);
    }
}
