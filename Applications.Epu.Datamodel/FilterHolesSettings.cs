namespace Applications.Epu.Datamodel
{
    /// <summary>Size and spacing of the sample's foil holes, in metres.</summary>
    public class FilterHolesSettings
    {
        /// <summary>
        /// Both values are 0 until set.
        /// </summary>
        public double HoleSize { get; set; }
        public double HoleSpacing { get; set; }
    }
}
