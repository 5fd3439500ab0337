namespace Applications.Epu.Datamodel
{
    public interface IAutoFunctionArea
    {
        string Recurrence { get; set; }
        double RecurrenceDistance { get; set; }
        string FocusWith { get; set; }
        bool UseAutoStigmate { get; set; }
    }
}
