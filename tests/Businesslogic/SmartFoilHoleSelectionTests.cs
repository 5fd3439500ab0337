/*
 * Runs SmartFoilHoleSelection against a recording DMP service and a recording decision service. It
 * walks the fluent steps: initialize, register the atlas image, prepare and register the grid
 * square data, finalize the preparation run, request the foil holes, and apply the answer. Each
 * step returns the interface of the next step, so the types enforce the order. The session,
 * sample, camera and storage folder set in the constructor show up in the recorded registrations.
 * One test checks the recommendations after a decision arrives, one checks that an old decision is
 * deleted on initialize, and a theory covers a timeout and an answer that selects none of the
 * square's holes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Applications.Epu.Businesslogic.Decisions.DecisionProviders;
using Applications.Epu.Businesslogic.SmartEpu.SmartFoilHole;
using Applications.Epu.Businesslogic.SmartEpu.Util;
using Applications.Epu.Datamodel;
using Applications.SciencesAppsShared.DecisionService.Connection;
using Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces;
using DecisionService.Data.Enums;
using Rendario.Applications.Common.Omp.Interface.ExperimentSettings;
using Rendario.Applications.Common.Services;
using Xunit;
using GridType = Applications.Epu.Datamodel.GridType;

namespace Tests.Businesslogic
{
    public class SmartFoilHoleSelectionTests
    {
        /// <summary>
        /// These ids appear both in the session and in every published decision, so decisions match
        /// this square only through them.
        /// </summary>
        private const int SessionId = 7;
        private const int SquareId = 11;

        private readonly DMPService dmp = new DMPService();
        private readonly DecisionServiceConnectionSink decisionService = new DecisionServiceConnectionSink();
        /// <summary>
        /// All three holes start as recommended; Initialize clears them to null.
        /// </summary>
        private readonly GridSquare square = new GridSquare
        {
            Id = SquareId,
            GridSquareImagePath = "/data/session/Images/GridSquare_11.jpg",
            TargetLocations = new[] { 101, 102, 103 }.Select(id => new TargetLocation { Id = id, IsRecommendedSelection = true }).ToList()
        };
        private readonly SmartFoilHoleSelection selection;

        public SmartFoilHoleSelectionTests()
        {
            // The hexagonal grid type and the hole spacing of 2e-6 reach the decision service
            // session and the foil hole metadata.
            var sample = new Sample { GridType = GridType.HexagonalGrid, FilterHolesSettings = new FilterHolesSettings { HoleSpacing = 2e-6 } };
            var settings = new MicroscopeSettings();
            settings.Acquisition.Camera.Name = "Falcon";
            sample.MicroscopeSettingsById[ExperimentSettingsId.EpuSessionSettings] = settings;
            // The storage folder path is removed from the image path to give the relative target
            // path "Images/GridSquare_11.jpg".
            var session = new EpuSession { Id = SessionId, Name = "Apoferritin", CurrentSample = sample, CurrentStorageFolder = new StorageFolder { Path = "/data/session/" } };
            // Decisions are awaited for 100 ms, so the timed-out case of the theory finishes
            // quickly.
            selection = new SmartFoilHoleSelection(new EpuDataService { CurrentSession = session }, dmp, new SmartFoilHoleMetaDataCreator(),
                new DecisionProvider(decisionService, TimeSpan.FromMilliseconds(100)), decisionService);
        }

        private bool?[] Recommendations() => square.TargetLocations.Select(t => t.IsRecommendedSelection).ToArray();

        [Fact]
        public async Task FluentSteps_RegisterTheSquareWithDmpAndApplyTheDecision()
        {
            IRegisterAtlasImage atlasStep = await selection.Initialize(square);
            Assert.Equal(new bool?[] { null, null, null }, Recommendations());
            IRegisterGridSquareData registerStep = await (await atlasStep.RegisterAtlasImage()).PrepareGridSquareData();
            IRequestFoilHoles requestStep = await (await registerStep.RegisterGridSquare()).FinalizePreparationRun();
            // The decision selects 101, rejects 102 and names 900, which is not on this square;
            // 103 gets no entry.
            decisionService.PublishDecision(SessionId, SquareId, DecisionType.FoilHole, "[{\"AreaId\":101,\"Result\":true},{\"AreaId\":102,\"Result\":false},{\"AreaId\":900,\"Result\":true}]", "model");
            (IHandleFoilHoleSelection handle, string answer) = await requestStep.RequestFoilHoles();
            // Worked result: 101 becomes true, 102 false, 103 false because it has no entry, and
            // 900 is ignored.
            handle.UpdateSelectedFoilHoles(answer);
            await selection.FinalizeFoilHoleSelection(); // already finalized: not stopped again

            Assert.Equal(("Apoferritin", DecisionService.Data.Enums.GridType.Hexagonal), decisionService.Sessions[SessionId]);
            Assert.Equal(AreaType.GridSquare, decisionService.Areas[(SessionId, SquareId)].AreaType);
            PreparationRunRecord run = Assert.Single(dmp.Runs.Values);
            // The session id is recorded as the string "7".
            Assert.Equal(("Epu", "7", 1), (run.Application, run.SessionId, run.StopCount));
            Assert.Equal(new[] { "spa.atlas", "spa.gridsquare" }, run.AllowedStepTypeNames);
            DMPImageRecord atlas = Assert.Single(run.AtlasImages);
            DMPImageRecord image = Assert.Single(run.GridSquareImages);
            Assert.Equal(("Falcon", "spa.atlas"), (atlas.CameraId, atlas.StepType));
            // The grid square image record points to the atlas record as its parent activity.
            Assert.Equal((atlas.ActivityId, "Falcon", "spa.gridsquare"), (image.ParentActivityId, image.CameraId, image.StepType));
            Assert.Equal((square.GridSquareImagePath, "Images/GridSquare_11.jpg"), (image.SourceAbsolutePath, image.TargetRelativePath));
            Assert.Equal(new[] { 101, 102, 103 }, image.FoilHoleMetaData.Select(m => m.FoilHoleId));
            // Every metadata entry carries the session name, the session id as a string, the
            // square id and the hole spacing.
            Assert.All(image.FoilHoleMetaData, m => Assert.Equal(("Apoferritin", "7", SquareId, (double?)2e-6), (m.SessionName, m.SessionId, m.GridSquareId, m.HoleSpacing)));
            Assert.Equal(new bool?[] { true, false, false }, Recommendations());
            Assert.True(square.IsSmartHoleSelectionDecisionKnown);
            Assert.False(selection.NoFoilHoleSelected() || selection.IsSmartFilterTimedOut());
        }

        [Fact]
        public async Task Initialize_DeletesTheOldDecisionOfAnAlreadyRegisteredSquare()
        {
            // Registers the square and publishes a decision for it before Initialize runs, as a
            // square from an earlier attempt would be.
            await decisionService.RegisterAreaAsync(SessionId, SquareId, AreaType.GridSquare);
            decisionService.PublishDecision(SessionId, SquareId, DecisionType.FoilHole, "[{\"AreaId\":101,\"Result\":true}]", "model");

            await selection.Initialize(square);

            Assert.Empty(decisionService.Decisions);
        }

        [Theory]
        [InlineData(null, true, false)] // no answer within the timeout
        [InlineData("[{\"AreaId\":101,\"Result\":false},{\"AreaId\":900,\"Result\":true}]", false, true)]
        public async Task UpdateSelectedFoilHoles_LeavesTheSquareWhenNoHoleOfItIsSelected(string answer, bool timedOut, bool noneSelected)
        {
            // Only Initialize runs before the foil holes are requested on the selection itself;
            // the registration steps are skipped.
            await selection.Initialize(square);
            // With no decision published, the request waits out the 100 ms timeout.
            if (answer != null)
            {
                decisionService.PublishDecision(SessionId, SquareId, DecisionType.FoilHole, answer, "model");
            }

            (IHandleFoilHoleSelection handle, string received) = await selection.RequestFoilHoles();
            handle.UpdateSelectedFoilHoles(received);

            Assert.Equal((timedOut, noneSelected), (selection.IsSmartFilterTimedOut(), selection.NoFoilHoleSelected()));
            // In both cases the recommendations stay as Initialize left them, and the square is
            // not marked as decided.
            Assert.Equal(new bool?[] { null, null, null }, Recommendations());
            Assert.False(square.IsSmartHoleSelectionDecisionKnown);
        }
    }
}
