using Applications.Epu.Tasks.Interfaces;
using Rendario.Applications.Common.Logging;

namespace Applications.Epu.Businesslogic.Utilities
{
    /// <summary>
    ///  Provides CenterBeamSettings and C3ApertureHandling configuration
    /// </summary>
    public class MonochromatorSettings : IMonochromatorSettings
    {
        private const bool EnabledDefault = true;
        private const bool OverrideBeamDiameterDefault = true;
        /// <summary>
        /// This is public so callers can compare a read value against the fallback.
        /// </summary>
        public const double BeamDiameterDefault = 1E-06;
        private const double DoseThreshHoldDefault = 55.0;
        private Rendario.Applications.Common.Omp.Interface.IConfigHelper ConfigHelper { get; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MonochromatorSettings"/> class.
        /// </summary>
        public MonochromatorSettings(Rendario.Applications.Common.Omp.Interface.IConfigHelper configHelper = null)
        {
            // Callers can pass a helper in, for example from tests; with no argument the class
            // builds its own.
            ConfigHelper = configHelper ?? new Rendario.Applications.Common.Omp.Interface.ConfigHelper();
        }

        /// <summary>
        /// Gets a value indicating whether or not to center the beam before exposing.
        /// </summary>
        public bool IsBeamCenteringEnabled
        {
            get
            {
                // The section is refreshed before every read so that edits to the config file take
                // effect on the next access without a restart. Each getter therefore reads the
                // file again on every call.
                System.Configuration.ConfigurationManager.RefreshSection("MonochromatorSettingsGroup/CenterBeamSettings");
                return ConfigHelper.GetBoolFromConfig("MonochromatorSettingsGroup/CenterBeamSettings", "Enabled") ?? EnabledDefault;
            }
        }

        /// <summary>
        /// Gets a value indicating whether we should center the beam on the focus area or not.
        /// </summary>
        public bool BeamCenteringOnFocusArea
        {
            get
            {
                System.Configuration.ConfigurationManager.RefreshSection("MonochromatorSettingsGroup/CenterBeamSettings");
                // Unlike the two Enabled flags, this falls back to false when the helper returns
                // null.
                return ConfigHelper.GetBoolFromConfig("MonochromatorSettingsGroup/CenterBeamSettings", "BeamCenteringOnFocusArea") ?? false;
            }
        }
        
        /// <summary>
        /// Gets the threshold that determines if we need to center the beam or not in electrons per square angstrom.
        /// </summary>
        public double DoseThresholdInElectronsPerSquareAngstrom
        {
            get
            {
                System.Configuration.ConfigurationManager.RefreshSection("MonochromatorSettingsGroup/CenterBeamSettings");
                return ConfigHelper.GetDoubleFromConfig("MonochromatorSettingsGroup/CenterBeamSettings", "DoseThresholdInElectronsPerSquareAngstrom") ?? DoseThreshHoldDefault;
            }
        }
  
        /// <summary>
        /// Gets a value indicating whether or not to handle the C3 aperture.
        /// </summary>
        public bool IsC3ApertureHandlingEnabled
        {
            get
            {
                System.Configuration.ConfigurationManager.RefreshSection("MonochromatorSettingsGroup/C3ApertureHandling");
                return ConfigHelper.GetBoolFromConfig("MonochromatorSettingsGroup/C3ApertureHandling", "Enabled") ?? EnabledDefault;
            }
        }

        /// <summary>
        /// Gets the preset C3 aperture.
        /// </summary>
        public double? FoilHolePresetC3ApertureDiameter
        {
            get
            {
                System.Configuration.ConfigurationManager.RefreshSection("MonochromatorSettingsGroup/C3ApertureHandling");
                // There is no default here, so a null from the helper reaches the caller and "no
                // preset" has to be handled there.
                return ConfigHelper.GetDoubleFromConfig("MonochromatorSettingsGroup/C3ApertureHandling", "FoilHolePresetC3ApertureDiameter");
            }
        }

        /// <summary>
        /// Gets the preset C3 aperture.
        /// </summary>
        public double? DataPresetC3ApertureDiameter
        {
            get
            {
                System.Configuration.ConfigurationManager.RefreshSection("MonochromatorSettingsGroup/C3ApertureHandling");
                return ConfigHelper.GetDoubleFromConfig("MonochromatorSettingsGroup/C3ApertureHandling", "DataPresetC3ApertureDiameter");
            }
        }

        /// <summary>
        /// Gets the beam Diameter
        /// </summary>
        public double BeamDiameter
        {
            get
            {
                System.Configuration.ConfigurationManager.RefreshSection("MonochromatorSettingsGroup/C3ApertureHandling");
                // BeamDiameter lives in the C3ApertureHandling section, so that is the section
                // refreshed, not CenterBeamSettings.
                return ConfigHelper.GetDoubleFromConfig("MonochromatorSettingsGroup/C3ApertureHandling", "BeamDiameter") ?? BeamDiameterDefault;
            }
        }
    }
}
