namespace Applications.Epu.Datamodel
{
    public interface IEpuSession
    {
        ISample CurrentSample { get; }
        int? NumberOfTargetLocationsToSelect { get; }
    }
}
