/*
 * Drives a real Optimize Beam run through its task model and view model. The run is built by
 * OptimizeBeamAutoFunctionTests.OptimizeBeam, with an atlas already acquired and a hole position
 * required, so each run pauses twice. Every state change of the task records CanStop and the view
 * model's hidden-button flags in history, and puts the state on a queue. Next waits on that queue,
 * skips Running and Stopping, and returns the next Pausing or final state. The tests cover the
 * images and vacuum marker shown at the pauses, moving the stage from an image, which commands are
 * enabled in each state, and setting the objective aperture under the instrument lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using Applications.Epu.AutoFunctions.BusinessLogic;
using Applications.Epu.AutoFunctions.UserInterfaceWpf.Models;
using Applications.Epu.AutoFunctions.UserInterfaceWpf.ViewModels;
using Applications.Epu.InfrastructureWpf.Helpers;
using Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models;
using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.AtlasImport;
using Applications.SciencesAppsShared.GridAtlas.Datamodel;
using Applications.SciencesAppsShared.InfrastructureWpf.Models;
using Applications.SciencesAppsShared.RuntimeChecks.BusinessLogic;
using Applications.SciencesAppsShared.Types.Helpers;
using Rendario.Applications.Common.CalibrationsAccess;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Services;
using Rendario.SharedObjects;
using Tests.AutoFunctions;
using ToolReadiness.Client;
using Xunit;
using static Applications.SciencesAppsShared.AutoFunctions.UserInterfaceWpf.Models.AutoFunctionTaskState;

namespace Tests.AutoFunctionsUserInterface
{
    [Collection("Demo microscope")]
    public class OptimizeBeamUserInterfaceTests
    {
        private static readonly Instrument Scope = OmpFactory.Instrument;
        /// <summary>
        /// Requiring a hole position makes the task pause first at the atlas image and then at the
        /// hole image.
        /// </summary>
        private readonly ToolReadinessClient server = new() { HolePositionRequired = true };
        private readonly ApertureMechanism objective = ObjectiveApertureAccessorTests.Mechanism(ApertureMechanismId.ObjectiveAperture);
        private readonly ObjectiveApertureAccessor accessor = new();
        private readonly ObjectiveApertureSelection selection = new();
        private readonly InstrumentLockService instrumentLock = new();
        private readonly List<string> errors = new();
        /// <summary>
        /// Holds the state, CanStop, HideStartButton and HideResumeButton as they were when each
        /// state was raised.
        /// </summary>
        private readonly List<(AutoFunctionTaskState, bool, bool, bool)> history = new();
        /// <summary>
        /// Lets the test thread wait, with a timeout, for each state that the task raises.
        /// </summary>
        private readonly BlockingCollection<AutoFunctionTaskState> states = new();
        private readonly OptimizeBeamAutoFunctionTask task;
        private readonly ObjectiveApertureSelectionViewModel apertures;
        private readonly OptimizeBeamAutoFunctionTaskViewModel viewModel;

        public OptimizeBeamUserInterfaceTests()
        {
            // The stage and aperture are shared with other test classes, so they are reset for
            // every test.
            Scope.Stage.EucentricHeight = 0;
            Scope.Stage.MoveTo(new StagePosition { X = 1e-4, Z = 30e-6 });
            objective.Retract();
            var atlases = new AtlasImportService();
            atlases.AcquireAtlas(1, "atlas", new Atlas(new IAtlasNode[0], new int[0], Scope.Camera.Acquire(new Acquisition())));
            var status = new StatusUpdateService();
            // Reports that are not errors are added as null, so tests count the errors by ignoring
            // the null entries.
            status.Reported += (kind, message) => errors.Add(kind == "Error" ? message : null);
            var autoFunction = OptimizeBeamAutoFunctionTests.OptimizeBeam(instrumentLock, status, new OptimizeBeamDatasetAlignmentsExecutor(status, server),
                selection, atlases, new RuntimeChecksManager());
            task = new OptimizeBeamAutoFunctionTask(autoFunction, null, null, null, null, new ImageDataModelFactory(), new StagePositionDataModelFactory(),
                new MoveStageOperations(new CalibrationService()));
            apertures = new ObjectiveApertureSelectionViewModel(accessor, selection, new ObjectiveApertureOperatorFactory(), instrumentLock);
            viewModel = new OptimizeBeamAutoFunctionTaskViewModel(task, instrumentLock, null, null, null, apertures, status);
            task.StateChanged += (_, state) =>
            {
                history.Add((state, task.CanStop, viewModel.HideStartButton, viewModel.HideResumeButton));
                states.Add(state);
            };
        }

        [Fact]
        public void TaskShowsTheImagesPlacesTheVacuumMarkerAndMovesTheStage()
        {
            task.Start();
            // The first pause shows the atlas image, taken with the stage at X = 1e-4, and puts
            // the vacuum marker at (32, 32).
            Assert.Equal(Pausing, Next());
            var shown = task.ImageDataModel.MicroscopeImage;
            Assert.Equal(1e-4, shown.MicroscopeData.Stage.Position.X);
            Assert.Equal((true, new Point(32, 32)), (task.ShowVacuumMarker, task.MarkerPositionOnImage));
            // Moving the marker 10 pixels in X becomes the 10e-9 offset in the vacuum position
            // that is checked at the end.
            task.MarkerPositionOnImage = new Point(42, 32);

            task.Resume();
            Assert.Equal(Pausing, Next());
            // At the second pause the marker is hidden and the image shown is a new one, the hole
            // image.
            Assert.False(task.ShowVacuumMarker);
            Assert.NotSame(shown, task.ImageDataModel.MicroscopeImage);
            var before = Scope.Stage.Position;
            task.MoveStageHere(new Point(40, 24));
            // The point (40, 24) is 8 pixels right of and 8 above (32, 32), and the stage moves
            // +8e-9 in X and -8e-9 in Y, which is 1e-9 m per pixel, with Z left as it was.
            Assert.Equal((before.X + 8e-9, before.Y - 8e-9, before.Z), (Scope.Stage.Position.X, Scope.Stage.Position.Y, Scope.Stage.Position.Z));

            task.Resume();
            Assert.Equal(Completed, Next());
            Assert.Equal(1e-4 + 10e-9, server.Requests.Values.Single().VacuumPosition.X.Value, 15);
        }

        [Fact]
        public void ViewModelMovesTheStageOnlyWhilePausedAndEachStateSetsCanStopAndHiddenButtons()
        {
            // Before any run starts there is no pause, so moving the stage is refused and reported
            // as an error.
            viewModel.MoveStageCommand.Execute(new Point(40, 24));
            Assert.Equal(new[] { "Could not move the stage." }, errors.Where(e => e != null));
            apertures.SelectedObjectiveAperture = "70";
            // Making the view model active resets the aperture selection to match the retracted
            // objective.
            viewModel.IsActive = true;
            Assert.Equal("[None]", apertures.SelectedObjectiveAperture);

            viewModel.StartCommand.Execute();
            Assert.Equal(Pausing, Next());
            Assert.True(viewModel.MoveStageCommand.CanExecute(new Point(40, 24)) && !viewModel.StartCommand.CanExecute());
            viewModel.ResumeCommand.Execute();
            Assert.Equal(Pausing, Next());
            var whileMoving = new List<(bool, bool, bool)>();
            EventHandler moved = (_, _) =>
            {
                // Records what is enabled while a stage move is under way, then tries a nested
                // move; the single entry below shows that the nested move did not move the stage
                // again.
                whileMoving.Add((task.CanStart, task.CanResume, viewModel.MoveStageCommand.CanExecute(null)));
                task.MoveStageHere(new Point(0, 0));
            };
            Scope.Stage.PositionChanged += moved;
            viewModel.MoveStageCommand.Execute(new Point(40, 24));
            Scope.Stage.PositionChanged -= moved;
            Assert.Equal(new[] { (false, false, false) }, whileMoving);
            // Stop from the second pause goes through Stopping and ends as Completed.
            viewModel.StopCommand.Execute();
            Assert.Equal(Completed, Next());

            // Only the error from before the start remains, so neither the nested move nor the
            // stop added an error.
            Assert.Single(errors, e => e != null);
            // CanStop is false only in the first Running state and after Completed; the Start
            // button is shown only after Completed; the Resume button is hidden only after
            // Completed.
            Assert.Equal(new[]
            {
                (Running, false, true, false), (Pausing, true, true, false), (Running, true, false, false), (Pausing, true, true, false),
                (Stopping, true, true, false), (Completed, false, false, true)
            }, history);
        }

        [Fact]
        public void ApertureIsSetUnderTheInstrumentLockOnlyWhenThatChangesSomething()
        {
            Assert.Equal(new[] { "70 µm", "100 µm", "[None]" }, apertures.AvailableObjectiveApertures.Values);
            var tips = new List<(string, bool)>();
            // Records the tooltip and whether the set command is enabled; a null tooltip goes with
            // an enabled command.
            void Note() => tips.Add((apertures.ApertureToolTip, apertures.SetObjectiveApertureCommand.CanExecute()));
            var locks = new List<bool>();
            instrumentLock.LockStateChanged += (_, _) => locks.Add(instrumentLock.IsLocked());

            Note();
            apertures.SelectedObjectiveAperture = "100";
            Note();
            // While the accessor is locked the aperture is being exchanged, so the command is
            // disabled.
            accessor.Lock();
            Note();
            accessor.UnLock();
            apertures.SetObjectiveApertureCommand.Execute();
            // The command runs asynchronously, so the test waits until the lock has been taken and
            // released once.
            Assert.True(SpinWait.SpinUntil(() => locks.Count == 2, 10000));
            Note();
            Assert.Equal(("100", "100"), (objective.SelectedAperture.Name, selection.UserSelectedObjectiveAperture));
            // An instrument lock held elsewhere disables the command and changes the tooltip to
            // "Instrument is locked".
            var token = instrumentLock.Lock("Optimize Beam");
            apertures.SelectedObjectiveAperture = "[None]";
            Note();
            instrumentLock.Unlock(ref token);
            apertures.SetObjectiveApertureCommand.Execute();
            // Entries 3 and 4 come from the test's own lock and unlock; entries 5 and 6 come from
            // the command retracting the aperture.
            Assert.True(SpinWait.SpinUntil(() => locks.Count == 6, 10000));
            Note();

            Assert.Null(objective.SelectedAperture);
            // Every lock is followed by an unlock, so the command never leaves the instrument
            // locked.
            Assert.Equal(new[] { true, false, true, false, true, false }, locks);
            Assert.Equal(new[]
            {
                ("The Objective Aperture is already retracted", false), (null, true), ("Aperture is being exchanged", false),
                ("Selected Objective Aperture is already inserted", false), ("Instrument is locked", false),
                ("The Objective Aperture is already retracted", false)
            }, tips);
        }

        private AutoFunctionTaskState Next()
        {
            AutoFunctionTaskState state;
            do
            {
                // Fails the test if no state arrives within 10 seconds; Running and Stopping are
                // skipped so that callers see only pauses and final states.
                Assert.True(states.TryTake(out state, TimeSpan.FromSeconds(10)));
            }
            while (state == Running || state == Stopping);
            return state;
        }
    }
}
