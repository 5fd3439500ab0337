/*
 * Runs Optimize Beam against the shared demo microscope and checks its outcome in several cases:
 * completion through two pauses, no atlas, stopping, aperture handling, failed or cancelled
 * auto-eucentric, and cancelled or unfinished alignments. The constructor resets the presets,
 * stage and objective aperture on the static instrument. It wires status reports into a list and
 * state changes into a blocking queue. Each test then sets up the ToolReadinessClient, the atlases
 * or the stage. Run starts the auto function, drains the queue, runs the test's action and resumes
 * at every Paused, and returns the first state that is neither Running nor Paused.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Applications.Epu.AutoFunctions.BusinessLogic;
using Applications.Epu.InfrastructureWpf.Helpers;
using Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Tasks;
using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.AtlasImport;
using Applications.SciencesAppsShared.GridAtlas.Datamodel;
using Applications.SciencesAppsShared.RuntimeChecks.BusinessLogic;
using Applications.SciencesAppsShared.Types.AtlasAlignment;
using Applications.SciencesAppsShared.Types.Helpers;
using Applications.SciencesAppsShared.Types.MicroscopeConfig;
using Applications.SciencesAppsShared.Types.Services;
using Rendario.Applications.Common.CalibrationsAccess;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Services;
using Rendario.Applications.Common.Tasks;
using Rendario.SharedObjects;
using ToolReadiness.Client;
using ToolReadiness.Shared.Models;
using Xunit;
using static Rendario.Applications.Common.Tasks.TaskExecutionStatus;

namespace Tests.AutoFunctions
{
    /// <summary>
    /// xUnit runs classes of one collection one after another, so these tests and the other classes
    /// in "Demo microscope" never change the static instrument at the same time.
    /// </summary>
    [Collection("Demo microscope")]
    public class OptimizeBeamAutoFunctionTests
    {
        /// <summary>
        /// One instrument object is shared by every test, so each constructor must reset what the
        /// tests change on it.
        /// </summary>
        private static readonly Instrument Scope = OmpFactory.Instrument;
        private readonly ApertureMechanism objective = ObjectiveApertureAccessorTests.Mechanism(ApertureMechanismId.ObjectiveAperture);
        private readonly List<string> reports = new List<string>();
        private readonly ToolReadinessClient server = new ToolReadinessClient();
        private readonly AtlasImportService atlases = new AtlasImportService();
        private readonly RuntimeChecksManager runtimeChecks = new RuntimeChecksManager();
        /// <summary>
        /// "70" is the aperture that the completion test expects to find inserted once the run
        /// ends.
        /// </summary>
        private readonly ObjectiveApertureSelection selection = new ObjectiveApertureSelection { UserSelectedObjectiveAperture = "70" };
        /// <summary>
        /// Lets the test thread wait, with a timeout, for each state that the auto function raises
        /// through StateChanged.
        /// </summary>
        private readonly BlockingCollection<TaskExecutionStatus> states = new BlockingCollection<TaskExecutionStatus>();
        private readonly OptimizeBeamAutoFunction autoFunction;
        /// <summary>
        /// Counts the Paused states that Run has resumed, and also picks which pause action runs
        /// next.
        /// </summary>
        private int pauses;

        public OptimizeBeamAutoFunctionTests()
        {
            // Orig's intensity 0.4 differs from the 0.5 of Relax, so the completion test can tell
            // that Relax was applied during the alignments.
            Scope.Presets.Clear();
            Scope.Presets["Orig"] = Preset(5, 0.4);
            Scope.Presets["Relax"] = Preset(5, 0.5);
            Scope.Presets["Data Acquisition"] = Preset(5, 0.5);
            Scope.Presets["Atlas"] = Preset(1, 0.5);
            // The stage starts 30e-6 above the eucentric height of 0, so auto-eucentric has work
            // to do, and X = 1e-4 is the base of the vacuum position checked later.
            Scope.Stage.EucentricHeight = 0;
            Scope.Stage.MoveTo(new StagePosition { X = 1e-4, Z = 30e-6 });
            // No aperture is inserted at the start; the aperture theory inserts one itself when a
            // case needs it.
            objective.Retract();
            var status = new StatusUpdateService();
            status.Reported += (_, message) => reports.Add(message);
            autoFunction = OptimizeBeam(new InstrumentLockService(), status, new OptimizeBeamDatasetAlignmentsExecutor(status, server), selection, atlases, runtimeChecks);
            // Subscribed after construction, so only states of runs started by a test reach the
            // queue.
            autoFunction.StateChanged += (_, state) => states.Add(state);
        }

        [Fact]
        public void OptimizeBeamRunsToCompletionThroughItsTwoPauses()
        {
            // With a hole position required, the run pauses at the atlas image and again at the
            // hole image, giving the two pauses counted below.
            server.HolePositionRequired = true;
            server.Modules.Add(new AlignmentModule());
            // These offsets are added to the vacuum position sent to the server: 5e-6 in X and
            // -2e-6 in Y.
            var transformation = new AtlasAlignmentTransformation { OffsetX = 5e-6, OffsetY = -2e-6 };
            atlases.AcquireAtlas(1, "atlas", new Atlas(new IAtlasNode[0], new int[0], Scope.Camera.Acquire(new Acquisition())) { AtlasAlignmentTransformation = transformation });
            var images = new List<string>();
            autoFunction.ImageAvailable += (_, e) => images.Add(e.Description);
            bool relaxApplied = false, checkSuspended = false;
            // Runs while the server reports a module done: it records whether the Relax intensity
            // and the suspended lens series check are in force, then changes the spot index to 7,
            // as an alignment would change the optics.
            server.OnModuleComplete += (_, _) =>
            {
                relaxApplied = Scope.CurrentOptics.Intensity == 0.5;
                checkSuspended = runtimeChecks.IsSuspended(Constants.LensSeriesRuntimeCheckId);
                Scope.CurrentOptics.SpotIndex = 7;
            };

            // The action at the first pause moves the vacuum marker from (32, 32), where the UI
            // tests find it by default, to (42, 32).
            Assert.Equal(Completed, Run(() => autoFunction.SetVacuumPixelPosition(new Point(42, 32))));
            Assert.Equal(2, pauses);

            Assert.Equal(new[] { "Atlas image for Optimize beam", "Hole image for Optimize beam" }, images);
            var request = server.Requests.Values.Single();
            // Worked value: stage X 1e-4, plus 10 pixels of marker shift at 1e-9 m each, plus the
            // atlas OffsetX of 5e-6.
            Assert.Equal(1e-4 + 10e-9 + 5e-6, request.VacuumPosition.X.Value, 12);
            // Stage Y is 0 and the marker's Y did not change, so only the atlas OffsetY of -2e-6
            // remains.
            Assert.Equal(-2e-6, request.VacuumPosition.Y.Value, 12);
            // A site Z of 0 shows that auto-eucentric reached the eucentric height before the
            // alignments ran.
            Assert.Equal(0, request.SitePosition.Z.Value, 12);
            Assert.Equal("70", objective.SelectedAperture.Name);
            Assert.True(relaxApplied && checkSuspended);
            // The lens series check is suspended only while the alignments run and is back in
            // force afterwards.
            Assert.False(runtimeChecks.IsSuspended(Constants.LensSeriesRuntimeCheckId));
            Assert.Contains("The following preset optics were updated: Relax, Data Acquisition", reports);
            // The spot index 7 set during the alignments reaches only Relax and Data Acquisition,
            // as the report above says; Orig keeps 5 and Atlas keeps 1.
            Assert.Equal(new[] { 5, 7, 7, 1 }, new[] { "Orig", "Relax", "Data Acquisition", "Atlas" }.Select(p => Scope.Presets[p].Optics.SpotIndex));
        }

        [Fact]
        public void WithoutAnAtlasOptimizeBeamStops()
        {
            // No atlas is acquired in this test, so the run stops before it asks the server for
            // anything.
            server.HolePositionRequired = true;

            Assert.Equal(Stopped, Run());
            Assert.Contains("Please acquire an Atlas before starting Optimize Beam", reports);
            Assert.Empty(server.Requests);
        }

        [Fact]
        public void StopAskedWhenTheVacuumPositionIsRequestedEndsOptimizeBeamWithoutResume()
        {
            server.HolePositionRequired = true;
            atlases.AcquireAtlas(1, "atlas", new Atlas(new IAtlasNode[0], new int[0], Scope.Camera.Acquire(new Acquisition())));
            // The stop is asked from inside the handler, before any Paused state is resumed.
            autoFunction.StartRequestingVacuumPosition += (_, _) => autoFunction.CancelOptimizeBeam();

            autoFunction.Start();
            TaskExecutionStatus state;
            // This loop never calls ResumeOptimizeBeam, so the run has to reach Stopped on its own
            // after the cancel.
            do
            {
                Assert.True(states.TryTake(out state, TimeSpan.FromSeconds(10)));
            }
            while (state == Running || state == Paused);

            Assert.Equal(Stopped, state);
        }

        [Theory]
        [InlineData("70", "70", 0)]
        [InlineData("70", "[None]", 1)]
        [InlineData("[None]", "100", 1)]
        public void ObjectiveApertureIsLeftAloneRetractedOrInsertedAsSelected(string inserted, string selected, int moves)
        {
            // "[None]" marks a retracted aperture, both for what is inserted at the start and for
            // what is selected.
            if (inserted != "[None]")
            {
                objective.Insert(inserted);
            }

            selection.UserSelectedObjectiveAperture = selected;
            var objectiveMoves = 0;
            // Counts only the events of the objective aperture: 0 moves when "70" is already in, 1
            // retract for "[None]", and 1 insert for "100".
            objective.ApertureMechanismStateChanged += (_, e) => objectiveMoves += e.MechanismId == ApertureMechanismId.ObjectiveAperture ? 1 : 0;

            Assert.Equal(Completed, Run());
            Assert.Equal(selected, objective.SelectedAperture?.Name ?? "[None]");
            Assert.Equal(moves, objectiveMoves);
        }

        [Fact]
        public void FailingAutoEucentricFailsOptimizeBeam()
        {
            // A Z of 1e-3 is too far from the eucentric height of 0 to reach in the iterations
            // allowed, so auto-eucentric fails and the whole run fails.
            Scope.Stage.MoveTo(new StagePosition { Z = 1e-3 });

            Assert.Equal(Failed, Run());
            Assert.Contains("Optimize Beam: Adjusting AutoEucentric Height by BeamTilt execution: Eucentric height not reached in 5 iterations.", reports);
        }

        [Fact]
        public void CancelStopsAutoEucentricBeforeTheAlignments()
        {
            // The first stage move raises PositionChanged, and the handler cancels the run at
            // once.
            Scope.Stage.MoveTo(new StagePosition { Z = 120e-6 });
            EventHandler cancel = (_, _) => autoFunction.CancelOptimizeBeam();
            Scope.Stage.PositionChanged += cancel;
            try
            {
                Assert.Equal(Stopped, Run());
            }
            finally
            {
                // Removed in finally because the stage is shared; a handler left on it would
                // cancel runs in later tests.
                Scope.Stage.PositionChanged -= cancel;
            }

            // The stage stopped at 70e-6 after a single 50e-6 step from 120e-6, so no later
            // auto-eucentric move happened after the cancel.
            Assert.Equal(70e-6, Scope.Stage.Position.Z, 12);
            Assert.DoesNotContain("Adjusting AutoEucentric Height by BeamTilt finished successful.", reports);
            Assert.Empty(server.Requests);
        }

        [Fact]
        public void CancelDuringTheAlignmentsCancelsThemOnTheServer()
        {
            // Two modules are queued so that the test can see whether the second one runs.
            server.Modules.AddRange(new[] { new AlignmentModule(), new AlignmentModule() });
            var modules = 0;
            server.OnModuleComplete += (_, _) =>
            {
                if (modules++ == 0)
                {
                    autoFunction.CancelOptimizeBeam();
                }
            };

            Assert.Equal(Stopped, Run());
            // The counter stays at 1, so the second module never completed after the cancel.
            Assert.Equal(1, modules);
        }

        [Fact]
        public void AlignmentsNotEndedFailOptimizeBeam()
        {
            server.Modules.Add(new AlignmentModule());
            // Cancelling on the server, and not through CancelOptimizeBeam, ends the alignments as
            // UserCancelled, which the auto function reports and treats as a failure.
            server.OnModuleComplete += (_, _) => server.CancelAlignmentAsync();

            Assert.Equal(Failed, Run());
            Assert.Contains("Optimize Beam: Alignments' completion status is UserCancelled.", reports);
        }

        /// <summary>Optimize Beam on the demo microscope, with the services that a test varies.</summary>
        internal static OptimizeBeamAutoFunction OptimizeBeam(IInstrumentLockService instrumentLock, IStatusUpdateService status,
            IOptimizeBeamDatasetAlignmentsExecutor executor, IObjectiveApertureSelection selection, IAtlasImportService atlases, RuntimeChecksManager runtimeChecks) =>
            new OptimizeBeamAutoFunction(instrumentLock, status, null, executor, new OpticsSettingsService(), selection,
                new ObjectiveApertureAccessor(), new ObjectiveApertureOperatorFactory(), new MicroscopeConfigRepository(), new TaskExecutionService(),
                new AutomateColumnValvesService(), new TacAfTaskFactory(), new AcquireImageTaskFactory(Scope.Camera), atlases, new CalibrationService(),
                new AlignmentTransformationApplier(), new StagePositionTracker(), runtimeChecks, new ConfigHelper());

        /// <summary>
        /// Builds a preset that has only a spot index and an intensity set.
        /// </summary>
        private static MicroscopeSettings Preset(int spotIndex, double intensity) =>
            new MicroscopeSettings { Optics = new Optics { SpotIndex = spotIndex, Intensity = intensity } };

        /// <summary>Starts Optimize Beam and resumes it at each pause (after the given action for that pause, counted in pauses) until it ends.</summary>
        private TaskExecutionStatus Run(params Action[] atPauses)
        {
            autoFunction.Start();
            while (true)
            {
                // Fails the test if no state arrives within 10 seconds, so a hung run cannot block
                // the test forever.
                Assert.True(states.TryTake(out var state, TimeSpan.FromSeconds(10)));
                if (state == Paused)
                {
                    (pauses < atPauses.Length ? atPauses[pauses] : () => { })();
                    // The counter goes up after the action runs, so the first pause runs
                    // atPauses[0], and any pause beyond the given actions runs an action that does
                    // nothing.
                    pauses++;
                    autoFunction.ResumeOptimizeBeam();
                }
                else if (state != Running)
                {
                    // Completed, Stopped and Failed all end the loop here; Running is skipped.
                    return state;
                }
            }
        }
    }
}
