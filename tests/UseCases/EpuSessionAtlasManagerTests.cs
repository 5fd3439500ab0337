/*
 * Tests the session atlas manager against an in-memory atlas import service with slots 3 ("Grid
 * A") and 5 ("Grid B"), a sample in the current session, and a slot property operator. The test
 * class also serves as the permission helper and the alignment agent, so fields set by each test
 * decide multi-grid use, the multi-grid atlas id, queueing and whether alignment throws. Update
 * drives GetUpdatedAtlasForEpu and collects progress, prefixing errors with "Error: ". The tests
 * cover first assignment, failures, newer and reacquired atlases, slot listing and overwrite
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Applications.Epu.Datamodel;
using Applications.Epu.UseCases;
using Applications.Epu.UseCases.Implementation;
using Applications.SciencesAppsShared.GridAtlas.BussinessLogic;
using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.AtlasImport;
using Applications.SciencesAppsShared.GridAtlas.Datamodel;
using Applications.SciencesAppsShared.GridAtlas.Persistence.Screening;
using Rendario.Applications.Common.Types;
using Rendario.SharedObjects;
using Xunit;

namespace Tests.UseCases
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every field below starts fresh.
    /// </summary>
    public class EpuSessionAtlasManagerTests : IEpuPermissionHelper, IEpuAtlasAlignmentAgent
    {
        private readonly AtlasImportService atlasApp = new AtlasImportService();
        private readonly ScreeningSlotPropertyOperator slotOperator = new ScreeningSlotPropertyOperator();
        private readonly Sample sample = new Sample();
        private readonly EpuSession session = new EpuSession();
        private readonly List<string> progress = new List<string>();
        private readonly EpuSessionAtlasManager manager;
        /// <summary>
        /// Read back by the permission helper methods and false unless a test sets them.
        /// </summary>
        private bool multiGrid, inQueue;
        private string multiGridAtlasId;
        private IAtlas aligned;
        /// <summary>
        /// When set, the alignment agent throws it instead of recording the atlas.
        /// </summary>
        private Exception alignmentError;

        public EpuSessionAtlasManagerTests()
        {
            session.CurrentSample = sample;
            atlasApp.AddSlot(3, "Grid A");
            atlasApp.AddSlot(5, "Grid B");
            manager = new EpuSessionAtlasManager(new EpuDataService { CurrentSession = session }, atlasApp, this, this, slotOperator);
        }

        bool IEpuPermissionHelper.IsMultiGridInUse() => multiGrid;
        string IEpuPermissionHelper.GetAtlasIdUsedOnMultiGridSession(int slotId) => multiGridAtlasId;
        bool IEpuPermissionHelper.IsCurrentEpuSessionInQueue() => inQueue;

        Task IEpuAtlasAlignmentAgent.Apply(IAtlas atlas, ISample sample, ProgressAction onProgress)
        {
            // The throw expression runs inside Apply itself, so the exception leaves before any
            // task is returned.
            aligned = alignmentError == null ? atlas : throw alignmentError;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Node ids run from 1 and X positions from 0 in argument order; MakeAtlas(1, 2, null)
        /// gives nodes 1, 2 and 3 with categories 1, 2 and none.
        /// </summary>
        private static Atlas MakeAtlas(params int?[] categories) =>
            new Atlas(categories.Select((c, i) => new AtlasNode(i + 1, c, new StagePosition { X = i })).ToList(), new[] { 1 });

        private IAtlas Update() => manager.GetUpdatedAtlasForEpu(p => progress.Add((p.IsError ? "Error: " : "") + p.Message));

        /// <summary>
        /// Marks the first grid square completed, which these tests use to give the session data.
        /// </summary>
        private void GiveSessionData() => ((GridSquare)sample.GridSquares.First()).State = ManagedObjectState.Completed;

        [Fact]
        public void GetUpdatedAtlasForEpu_SessionWithoutAtlas_AssignsAtlasAndSelectsSquaresByCategory()
        {
            var atlas = MakeAtlas(1, 2, null);
            atlasApp.AcquireAtlas(3, "A1", atlas);

            // The very atlas instance is returned, after being passed to the alignment agent.
            Assert.Same(atlas, Update());

            Assert.Same(atlas, aligned);
            Assert.Equal(("A1", 3, "Grid A"), (sample.AtlasId, session.AutoloaderSlot, session.AutoloaderDescription));
            // Only the node with category 1 is selected; the nodes with category 2 and none are
            // not.
            Assert.Equal(new[] { true, false, false }, sample.GridSquares.Cast<GridSquare>().Select(g => g.Selected));
            Assert.Empty(progress);
        }

        /// <summary>
        /// Three cases: no atlas at all, slot -1 while the session is queued, and an atlas assigned
        /// from slot 3 and then deleted.
        /// </summary>
        [Theory]
        [InlineData(null, false, false, "No Atlas is available")]
        [InlineData(-1, true, false, "'Single Atlas' slot can not be used")]
        [InlineData(3, false, true, "appears to be deleted")]
        public void GetUpdatedAtlasForEpu_Failures_ReportErrorAndGiveNull(int? slot, bool queued, bool deleted, string expected)
        {
            inQueue = queued;
            if (slot.HasValue)
            {
                atlasApp.AcquireAtlas(slot.Value, "A1", MakeAtlas(1));
            }

            if (deleted)
            {
                // Only the deleted case reaches this line, and it always has a slot.
                manager.AssignAtlasToCurrentEpuSession(slot.Value);
                atlasApp.DeleteAtlas(slot.Value);
            }

            // Each failure returns null and reports exactly one error containing its expected
            // text.
            Assert.Null(Update());
            Assert.StartsWith("Error: ", Assert.Single(progress));
            Assert.Contains(expected, progress[0]);
        }

        [Fact]
        public void GetUpdatedAtlasForEpu_Exception_ReportedAsCouldNotImport()
        {
            alignmentError = new InvalidOperationException("alignment failed");
            atlasApp.AcquireAtlas(3, "A1", MakeAtlas(1));

            Assert.Null(Update());
            // The alignment exception is caught, its message reported after "Could not import
            // Atlas: ", and null returned.
            Assert.Equal("Error: Could not import Atlas: alignment failed", Assert.Single(progress));
        }

        /// <summary>
        /// After A1 is assigned, a newer atlas A2 in slot 5 replaces it only without session data
        /// and without multi-grid; with multi-grid on, nothing is reported.
        /// </summary>
        [Theory]
        [InlineData(false, false, "A2", "A new Atlas session was created.")]
        [InlineData(false, true, "A1", "A newer Atlas was detected, but was not imported because the EPU session already contains data.")]
        [InlineData(true, false, "A1", null)]
        public void GetUpdatedAtlasForEpu_NewerAtlas_ImportedOnlyWithoutDataAndWithoutMultiGrid(bool isMultiGrid, bool hasData, string expectedId, string expected)
        {
            atlasApp.AcquireAtlas(3, "A1", MakeAtlas(1));
            manager.AssignAtlasToCurrentEpuSession(3);
            if (hasData)
            {
                GiveSessionData();
            }

            multiGrid = isMultiGrid;
            atlasApp.AcquireAtlas(5, "A2", MakeAtlas(1, 1));

            Update();

            Assert.Equal(expectedId, sample.AtlasId);
            // A null expectation means no progress at all; otherwise the single message must start
            // with it.
            Assert.True(expected == null ? progress.Count == 0 : Assert.Single(progress).StartsWith(expected));
        }

        [Fact]
        public void GetUpdatedAtlasForEpu_ReacquiredAtlas_CopiesItsSquares()
        {
            atlasApp.AcquireAtlas(5, "A1", MakeAtlas(2));
            manager.AssignAtlasToCurrentEpuSession(5);
            // Assignment copies slot 5's number and description and creates one grid square for
            // the one-node atlas.
            Assert.Equal(("A1", 5, "Grid B", 1), (sample.AtlasId, session.AutoloaderSlot, session.AutoloaderDescription, sample.GridSquares.Count()));

            // The same id A1 is acquired again in the same slot, now with three nodes.
            atlasApp.AcquireAtlas(5, "A1", MakeAtlas(2, 2, 2));
            Update();

            // The squares are rebuilt to follow the new atlas's node ids 1 to 3.
            Assert.Equal(new[] { 1, 2, 3 }, sample.GridSquares.Select(g => g.AtlasNodeId));
            Assert.StartsWith("A new Atlas was acquired.", Assert.Single(progress));
        }

        [Fact]
        public void Slots_GiveAtlasSlotsAndTheirAcquisitionStatus()
        {
            atlasApp.AcquireAtlas(3, "A1", MakeAtlas(1));
            atlasApp.AcquireAtlas(5, "A2", MakeAtlas(1));
            // Only slot 5 gets a status; slot 3 is listed as Idle.
            slotOperator.SetAtlasAcquisitionStatus(5, "Acquiring");

            Assert.Equal(new[] { 3, 5 }, manager.GetSlotsContainingAtlasData());
            Assert.Equal(new[] { 5 }, manager.GetNonIdleSlotsContainingAtlasData());
            // Slots come in ascending order, each paired with its acquisition status.
            Assert.Equal(new[] { "3:Idle", "5:Acquiring" }, manager.GetAllSlots().Select(x => $"{x.Key.SlotNumber}:{x.Value}"));
        }

        /// <summary>
        /// Without multi-grid, the slot 3 atlas is blocked only when the sample uses A1 and has
        /// data. With multi-grid, it is blocked when the multi-grid session uses A1, even without
        /// data. The returned id is the row's atlasId, or empty for null.
        /// </summary>
        [Theory]
        [InlineData(false, null, false, true, AtlasUsageStatus.Available)]
        [InlineData(false, "A1", false, true, AtlasUsageStatus.Available)]
        [InlineData(false, "A1", true, false, AtlasUsageStatus.UsedInEpuSession)]
        [InlineData(true, "Other", true, true, AtlasUsageStatus.Available)]
        [InlineData(true, "A1", false, false, AtlasUsageStatus.UsedInMultiGridSession)]
        public void CanAtlasBeOverwritten_OnlyWhenAtlasUnusedOrWithoutData(bool isMultiGrid, string atlasId, bool hasData, bool verified, AtlasUsageStatus status)
        {
            atlasApp.AcquireAtlas(3, "A1", MakeAtlas(1));
            manager.AssignAtlasToCurrentEpuSession(3);
            if (hasData)
            {
                GiveSessionData();
            }

            multiGrid = isMultiGrid;
            multiGridAtlasId = atlasId;
            // In multi-grid rows the sample keeps A1, so only the multi-grid id varies; otherwise
            // the sample takes the row's id, null included.
            sample.AtlasId = isMultiGrid ? "A1" : atlasId;

            var result = manager.CanAtlasBeOverwritten(3, "A1");

            Assert.Equal((verified, status, atlasId ?? string.Empty), (result.Verified, result.UsageStatus, result.AtlasId));
        }
    }
}
