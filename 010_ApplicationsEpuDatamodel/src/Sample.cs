namespace Applications.Epu.Datamodel
{
    public class Sample : ISample
    {
        public FilterHolesSettings FilterHolesSettings { get; set; } = new FilterHolesSettings();
        public GridType GridType { get; set; }
    }
}
