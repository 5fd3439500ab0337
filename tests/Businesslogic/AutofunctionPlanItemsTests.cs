/*
 * Checks two things about autofunction plan items. Each of the four item types passes Accept on to
 * its own Visit overload and returns the visitor's answer. Reset clears the static per-cluster
 * state of the autofocus and drift stabilization items.
 */
using System;
using System.Collections.Generic;
using Applications.Epu.Businesslogic;
using Rendario.Applications.Common.Tasks;
using Rendario.SharedObjects;
using Xunit;

namespace Tests.Businesslogic
{
    public class AutofunctionPlanItemsTests
    {
        /// <summary>
        /// Records every item it is given and returns the same fixed answer for every item type.
        /// </summary>
        private class RecordingVisitor : IAutofunctionPlanVisitor
        {
            public bool Answer { get; set; }
            public List<object> Visits { get; } = new List<object>();

            public bool Visit(ApplyDefocusPlanItem item) => Record(item);
            public bool Visit(AutofocusPlanItem item) => Record(item);
            public bool Visit(DriftStabilizationPlanItem item) => Record(item);
            public bool Visit(SettleStagePlanItem item) => Record(item);

            /// <summary>
            /// All four Visit overloads end here, so Visits keeps the order of the calls.
            /// </summary>
            private bool Record(object item)
            {
                Visits.Add(item);
                return Answer;
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Accept_CallsTheVisitForItsItemAndReturnsTheVisitorsAnswer(bool answer)
        {
            // Only the type of each item matters to the test, so most constructor arguments are
            // left null or empty.
            var defocus = new ApplyDefocusPlanItem(new Optics(), -2e-6, "defocus");
            var autofocus = new AutofocusPlanItem(null, new Acquisition(), new Optics(), new MeasureShiftSettings(), null, null, null, "autofocus");
            var drift = new DriftStabilizationPlanItem(null, new Acquisition(), new Optics(), new MeasureShiftSettings(), null);
            var settle = new SettleStagePlanItem(TimeSpan.FromSeconds(1), "settle");
            var visitor = new RecordingVisitor { Answer = answer };

            var items = new IAutofunctionPlanItem[] { defocus, autofocus, drift, settle };

            // Runs once with true and once with false, so an item that ignored the visitor's
            // answer would fail one of the two cases.
            Assert.All(items, item => Assert.Equal(answer, item.Accept(visitor)));
            // Each item reached the visitor once, in the order of the array.
            Assert.Equal(items, visitor.Visits);
        }

        [Fact]
        public void Reset_ClearsTheClusterState()
        {
            // These flags and the position are static and shared by every item, so they are set
            // first; a cleared result then proves that Reset did the clearing.
            AutofocusPlanItem.IsHandledForCurrentCluster = true;
            DriftStabilizationPlanItem.IsHandledForCurrentCluster = true;
            DriftStabilizationPlanItem.LastPosition = new StagePosition { X = 1e-5 };

            AutofocusPlanItem.Reset();
            DriftStabilizationPlanItem.Reset();

            Assert.False(AutofocusPlanItem.IsHandledForCurrentCluster);
            Assert.False(DriftStabilizationPlanItem.IsHandledForCurrentCluster);
            Assert.Null(DriftStabilizationPlanItem.LastPosition);
        }
    }
}
