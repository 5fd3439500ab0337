namespace Applications.Epu.Datamodel
{
    public interface ISample
    {
        FilterHolesSettings FilterHolesSettings { get; }
        GridType GridType { get; }
    }
}
