namespace Applications.Epu.Datamodel
{
    public class EpuSession : IEpuSession
    {
        public ISample CurrentSample { get; set; } = new Sample();
        public int? NumberOfTargetLocationsToSelect { get; set; }
    }
}
