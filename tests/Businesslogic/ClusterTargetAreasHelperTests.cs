/*
 * Checks that ClusterTargetAreasHelper.Cluster gives the clusterer the grid square with the
 * current session's clustering radius and mode, and that it makes no call when the clusterer, the
 * data service, the session or the grid square is missing.
 */
using System.Collections.Generic;
using Applications.Epu.Businesslogic.Activities;
using Applications.Epu.Businesslogic.Clustering;
using Applications.Epu.Datamodel;
using Xunit;

namespace Tests.Businesslogic
{
    public class ClusterTargetAreasHelperTests
    {
        /// <summary>
        /// Records the arguments of each UpdateClusters call so that a test can check them or check
        /// that none were made.
        /// </summary>
        private class RecordingClusterer : ITargetLocationClusterer
        {
            public List<(IGridSquare, double, ClusteringModeEnum)> Calls { get; } = new List<(IGridSquare, double, ClusteringModeEnum)>();

            public void UpdateClusters(IGridSquare gridSquare, double clusterRadius, ClusteringModeEnum clusteringMode) =>
                Calls.Add((gridSquare, clusterRadius, clusteringMode));
        }

        /// <summary>
        /// A session with a 3e-6 radius in ByRadius mode, the values expected to reach the
        /// clusterer.
        /// </summary>
        private static EpuDataService DataService() => new EpuDataService
        {
            CurrentSession = new EpuSession { ClusteringRadius = 3e-6, ClusteringMode = ClusteringModeEnum.ByRadius }
        };

        [Fact]
        public void Cluster_PassesTheSessionsRadiusAndModeToTheClusterer()
        {
            var gridSquare = new GridSquare { Id = 5 };
            var clusterer = new RecordingClusterer();

            ClusterTargetAreasHelper.Cluster(gridSquare, DataService(), clusterer);

            // Exactly one call, with the same grid square and the session's radius and mode.
            Assert.Equal((gridSquare, 3e-6, ClusteringModeEnum.ByRadius), Assert.Single(clusterer.Calls));
        }

        [Fact]
        public void Cluster_DoesNothingWithoutClustererSessionOrGridSquare()
        {
            var clusterer = new RecordingClusterer();

            ClusterTargetAreasHelper.Cluster(new GridSquare(), DataService(), null);
            ClusterTargetAreasHelper.Cluster(new GridSquare(), null, clusterer);
            // A data service with no session set is one of the guarded cases, like the null
            // arguments around it.
            ClusterTargetAreasHelper.Cluster(new GridSquare(), new EpuDataService(), clusterer);
            ClusterTargetAreasHelper.Cluster(null, DataService(), clusterer);

            Assert.Empty(clusterer.Calls);
        }
    }
}
