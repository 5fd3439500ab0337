namespace Applications.Epu.Tasks.Interfaces
{
    /// <summary>
    /// Beam centering and C3 aperture handling settings of a monochromated microscope.
    /// </summary>
    public interface IMonochromatorSettings
    {
        bool IsBeamCenteringEnabled { get; }
        bool BeamCenteringOnFocusArea { get; }
        double DoseThresholdInElectronsPerSquareAngstrom { get; }
        bool IsC3ApertureHandlingEnabled { get; }
        double? FoilHolePresetC3ApertureDiameter { get; }
        double? DataPresetC3ApertureDiameter { get; }
        double BeamDiameter { get; }
    }
}
