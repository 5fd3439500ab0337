namespace Applications.Epu.Datamodel
{
    public class EpuSession : IEpuSession
    {
        public ISample CurrentSample { get; set; } = new Sample();
        public int? AutoloaderSlot { get; set; }
        public string AutoloaderDescription { get; set; }
    }
}
