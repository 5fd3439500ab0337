/*
 * Settable EPU session whose sample, DMP session and storage folder start as new objects rather
 * than null; the name, the autoloader fields and the selection count start null.
 */
using Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces;

namespace Applications.Epu.Datamodel
{
    public class EpuSession : IEpuSession
    {
        public ISample CurrentSample { get; set; } = new Sample();

        public int Id { get; set; }
        public string Name { get; set; }
        public double ClusteringRadius { get; set; }
        /// <summary>
        /// Defaults to None, the first member of the enum.
        /// </summary>
        public ClusteringModeEnum ClusteringMode { get; set; }
        public IDMPSession DMPSession { get; set; } = new DMPSession();
        public IStorageFolder CurrentStorageFolder { get; set; } = new StorageFolder();
        public int? AutoloaderSlot { get; set; }
        public string AutoloaderDescription { get; set; }
        public int? NumberOfTargetLocationsToSelect { get; set; }
    }
}
