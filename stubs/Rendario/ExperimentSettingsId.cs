// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope interface): the named microscope presets.
using System.ComponentModel;

namespace Rendario.Applications.Common.Omp.Interface.ExperimentSettings
{
    public enum ExperimentSettingsId
    {
        [Description("EpuSessionSettings")]
        EpuSessionSettings,
        [Description("Relax")]
        Relax,
        [Description("Orig")]
        Orig
    }
}
