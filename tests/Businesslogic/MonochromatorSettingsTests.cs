/*
 * Checks that MonochromatorSettings reads its values from the test configuration and falls back to
 * defaults for keys that are not there.
 */
using Applications.Epu.Businesslogic.Utilities;
using Xunit;

namespace Tests.Businesslogic
{
    // The values come from MonochromatorSettingsGroup in tests/App.config.
    public class MonochromatorSettingsTests
    {
        [Fact]
        public void Properties_ReadTheAppConfigWithDefaultsForAbsentKeys()
        {
            var settings = new MonochromatorSettings();

            Assert.False(settings.IsBeamCenteringEnabled);
            Assert.True(settings.BeamCenteringOnFocusArea);
            Assert.Equal(42.5, settings.DoseThresholdInElectronsPerSquareAngstrom);
            Assert.Equal(5e-5, settings.FoilHolePresetC3ApertureDiameter);
            // absent keys: the defaults
            Assert.True(settings.IsC3ApertureHandlingEnabled);
            // When its key is absent, the data preset C3 aperture diameter is null.
            Assert.Null(settings.DataPresetC3ApertureDiameter);
            // Compared with the class's own constant, so the test does not depend on the default's
            // value.
            Assert.Equal(MonochromatorSettings.BeamDiameterDefault, settings.BeamDiameter);
        }
    }
}
