// Stand-in for the SciencesAppsShared auto-function settings: reads the AutoEucentric settings (section
// "AutoEucentric" of the app config) through IConfigHelper, with defaults for what is not configured.
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Tasks;

namespace Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Settings
{
    public class AutoFocusSettingsHelper
    {
        private const string AutoEucentricSection = "AutoEucentric";
        private readonly IConfigHelper configHelper;

        public AutoFocusSettingsHelper(IConfigHelper configHelper)
        {
            this.configHelper = configHelper;
        }

        public AutoFocusSettings AutoEucentric() => new AutoFocusSettings
        {
            DesiredDefocus = configHelper.GetDoubleFromConfig(AutoEucentricSection, "DesiredDefocus") ?? 0,
            IterateToDefocus = configHelper.GetDoubleFromConfig(AutoEucentricSection, "IterateToDefocus") ?? 2e-6,
            MaximumFocusChange = configHelper.GetDoubleFromConfig(AutoEucentricSection, "MaximumFocusChange") ?? 50e-6,
            MaximumIterations = configHelper.GetIntFromConfig(AutoEucentricSection, "MaximumIterations") ?? 5,
            MeasureShiftSettings = new MeasureShiftSettings()
        };
    }
}
