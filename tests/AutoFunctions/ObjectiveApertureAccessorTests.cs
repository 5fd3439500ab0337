/*
 * Exercises ObjectiveApertureAccessor against the demo microscope's aperture mechanisms, moving
 * them directly and recording the accessor's events. The shared collection name makes xUnit run
 * these tests one after another, since they all drive the one instrument.
 */
using System.Collections.Generic;
using System.Linq;
using Applications.Epu.AutoFunctions.BusinessLogic;
using Rendario.Applications.Common.Omp.Interface;
using Xunit;

namespace Tests.AutoFunctions
{
    [Collection("Demo microscope")]
    public class ObjectiveApertureAccessorTests
    {
        private readonly ApertureMechanism objective = Mechanism(ApertureMechanismId.ObjectiveAperture);

        internal static ApertureMechanism Mechanism(ApertureMechanismId id) =>
            OmpFactory.Instrument.Column.ApertureMechanisms.First(m => m.Id == id);

        [Fact]
        public void AccessorFollowsTheObjectiveApertureAndHoldsChangesBackWhileLocked()
        {
            // Starts from a retracted aperture, whatever an earlier test left, so the initial
            // selection is "[None]".
            objective.Retract();
            var accessor = new ObjectiveApertureAccessor();
            var changes = new List<string>();
            var locks = new List<bool>();
            accessor.OnSelectedObjectiveApertureChanged += (_, name) => changes.Add(name);
            accessor.OnLockChanged += (_, locked) => locks.Add(locked);

            Assert.Equal(new[] { "70", "100", "[None]" }, accessor.AvailableObjectiveApertures);
            Assert.Equal("[None]", accessor.SelectedObjectiveAperture);
            Assert.True(accessor.IsEnabled);

            // Trace: inserting 70 records one change; while locked, inserting 100 adds no change
            // although the selection already reads 100; after unlocking nothing is replayed, and
            // retracting records "[None]".
            objective.Insert("70");
            accessor.Lock();
            objective.Insert("100");
            Assert.Equal("100", accessor.SelectedObjectiveAperture);
            accessor.UnLock();
            objective.Retract();

            Assert.Equal(new[] { "70", "[None]" }, changes);
            Assert.Equal(new[] { true, false }, locks);
            Assert.False(accessor.IsLocked);
        }

        [Fact]
        public void EnableChangesComeOnlyFromTheObjectiveMechanism()
        {
            var accessor = new ObjectiveApertureAccessor();
            var enabled = new List<bool>();
            accessor.OnEnableChanged += (_, isEnabled) => enabled.Add(isEnabled);
            var c2 = Mechanism(ApertureMechanismId.C2Aperture);

            // Only the objective's state changes count: c2 going Unknown and back adds nothing,
            // the objective going Unknown gives false, and its retraction gives true.
            c2.State = ApertureMechanismState.Unknown;
            objective.State = ApertureMechanismState.Unknown;
            Assert.False(accessor.IsEnabled);
            objective.Retract();
            c2.Retract();

            Assert.Equal(new[] { false, true }, enabled);
            Assert.True(accessor.IsEnabled);
        }
    }
}
