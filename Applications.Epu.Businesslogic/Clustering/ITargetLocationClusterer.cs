/*
 * Declares the operation that groups a grid square's target locations, given a radius and a
 * clustering mode.
 */
using Applications.Epu.Datamodel;

namespace Applications.Epu.Businesslogic.Clustering
{
    public interface ITargetLocationClusterer
    {
        void UpdateClusters(IGridSquare gridSquare, double clusterRadius, ClusteringModeEnum clusteringMode);
    }
}
