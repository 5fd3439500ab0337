namespace Applications.Epu.Datamodel
{
    /// <summary>Holds the EPU session the program works on.</summary>
    public class EpuDataService : IEpuDataService
    {
        /// <summary>
        /// Settable here but read-only through IEpuDataService. It is null until assigned.
        /// </summary>
        public IEpuSession CurrentSession { get; set; }
    }
}
