/*
 * Settable implementation of the auto function area settings, with no checks on its values.
 */
namespace Applications.Epu.Datamodel
{
    public class AutoFunctionArea : IAutoFunctionArea
    {
        public string Recurrence { get; set; }
        public double RecurrenceDistance { get; set; }
        public string FocusWith { get; set; }
        public bool UseAutoStigmate { get; set; }
    }
}
