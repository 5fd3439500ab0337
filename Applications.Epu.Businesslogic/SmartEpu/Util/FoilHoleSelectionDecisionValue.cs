namespace Applications.Epu.Businesslogic.SmartEpu.Util
{
    /// <summary>
    /// One entry of the Decision Service's foil hole answer: whether the foil hole with this id is selected.
    /// </summary>
    public class FoilHoleSelectionDecisionValue
    {
        /// <summary>
        /// Holds the foil hole id, not a separate area number.
        /// </summary>
        public int AreaId { get; set; }
        public bool Result { get; set; }
    }
}
