namespace Applications.Epu.Datamodel
{
    public interface IEpuSession
    {
        ISample CurrentSample { get; }
        int? AutoloaderSlot { get; set; }
        string AutoloaderDescription { get; set; }
    }
}
