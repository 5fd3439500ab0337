namespace Applications.Epu.Businesslogic.Constants
{
    /// <summary>
    /// Passed as the allowed screening step types when SmartFoilHoleSelection starts a preparation
    /// run.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The screening step types that the smart foil hole selection registers with the DMP.
        /// </summary>
        public static string[] AllowedScreeningStepTypeNames { get; } = { "spa.atlas", "spa.gridsquare" };
    }
}
