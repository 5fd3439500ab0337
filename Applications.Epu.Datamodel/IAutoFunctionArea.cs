namespace Applications.Epu.Datamodel
{
    /// <summary>The settings of an auto function's area in the target area template (e.g. where and how to autofocus).</summary>
    public interface IAutoFunctionArea
    {
        /// <summary>
        /// Recurrence and FocusWith are free-form strings, and no value is checked here.
        /// </summary>
        string Recurrence { get; set; }
        double RecurrenceDistance { get; set; }
        string FocusWith { get; set; }
        bool UseAutoStigmate { get; set; }
    }
}
