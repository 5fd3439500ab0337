using Applications.Epu.Businesslogic.Clustering;
using Applications.Epu.Datamodel;


namespace Applications.Epu.Businesslogic.Activities
{
    public static class ClusterTargetAreasHelper
    {
        /// <summary>
        /// Cluster the target locations on the supplied grid square. This is stored in the target locations themselves so
        /// we can reference them in all plans.
        /// </summary>
        public static void Cluster(IGridSquare gridSquare, IEpuDataService epuDataService, ITargetLocationClusterer clusterer)
        {
            // A null clusterer leaves the grid square's existing clusters untouched instead of
            // failing.
            if (clusterer == null)
                return;
            // Radius and mode come from the current session, so without a session (or grid square)
            // nothing is clustered and no exception is thrown.
            if (epuDataService?.CurrentSession == null || gridSquare == null)
                return;

            double clusterRadius = epuDataService.CurrentSession.ClusteringRadius;
            ClusteringModeEnum clusteringMode = epuDataService.CurrentSession.ClusteringMode;

            // Cluster the locations on the specified grid square.
            // Note that the stored algorithms use the area positions and need to check area.Activated when used.
            clusterer.UpdateClusters(gridSquare, clusterRadius, clusteringMode);
        }
    }
}
