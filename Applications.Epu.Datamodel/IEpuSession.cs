/*
 * Read view of an EPU session: its sample, identity, clustering settings, DMP session and storage
 * folder. Only the autoloader slot and description can be set through it.
 */
using Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces;

namespace Applications.Epu.Datamodel
{
    public interface IEpuSession
    {
        ISample CurrentSample { get; }

        int Id { get; }
        string Name { get; }
        double ClusteringRadius { get; }
        ClusteringModeEnum ClusteringMode { get; }
        IDMPSession DMPSession { get; }
        IStorageFolder CurrentStorageFolder { get; }
        int? AutoloaderSlot { get; set; }
        string AutoloaderDescription { get; set; }
        int? NumberOfTargetLocationsToSelect { get; }
    }
}
