using System.Drawing;
using Rendario;
using Rendario.SharedObjects;
using Rendario.Applications.Common.Types;
using Applications.Epu.Datamodel;
using Rendario.Applications.Common.Tasks;

namespace Applications.Epu.Businesslogic
{
    /// <summary>
    /// An Autofunction plan item descibing a drift stabilization area.
    /// </summary>
    public class DriftStabilizationPlanItem : IAutofunctionPlanItem
    {
        /// <summary>
        /// The last position visited for the current drift stabilization cluster.  MAintained as state
        /// by the drift stabilisation plan item since part of the logic is to advance
        /// the stage for each drift stabilisation area in the cluster.  
        /// </summary>
        public static StagePosition? LastPosition
        {
            // Static and shared across all instances. Null means no position is recorded for the
            // current cluster, which is the state Reset restores.
            get;
            set;
        }

        /// <summary>
        /// Flag indicating that cluster has been handled.  In this case, since the Drift stabilization
        /// item is the only one to visit all areas in the cluster (to decide which is best to select),
        /// the drift stabilization plan item indicates to the other plan items that they can ignore
        /// the areas in this cluster
        /// </summary>
        public static bool IsHandledForCurrentCluster
        {
            // Kept separate from AutofocusPlanItem's flag. Each class's Reset clears only its own
            // state, so both must be reset between clusters.
            get;
            set;
        }

        /// <summary>
        /// The area which is to be stabilised.
        /// </summary>
        public IDriftStabilizationArea Area
        {
            get;
        }

        /// <summary>
        /// The microscope acquisition settings to use.
        /// </summary>
        public Acquisition AcquisitionSettings
        {
            get;
        }

        /// <summary>
        /// The microscope optics settings to use.
        /// </summary>
        public Optics OpticsSettings
        {
            get;
        }

        /// <summary>
        /// The settings to use when measuring image shift.
        /// </summary>
        public MeasureShiftSettings MeasureShiftSettings
        {
            get;
        }

        /// <summary>
        /// The current image beam shift to use when resetting the stage to each area.
        /// </summary>
        public SizeF? ImageBeamShift
        {
            // Null when no beam shift was passed to the constructor.
            get;
        }


        /// <summary>Initializes a new instance of the <see cref="DriftStabilizationPlanItem" /> class.</summary>
        /// <param name="area">The current drift stabilization area.</param>
        /// <param name="acquisitionSettings">The microscope acquisition settings.</param>
        /// <param name="opticsSettings">The microscope optics settings.</param>
        /// <param name="measureShiftSettings">The setting to use when measuring image shift.</param>
        /// <param name="imageBeamShift">The current image beam shift.</param>
        public DriftStabilizationPlanItem(IDriftStabilizationArea area, Acquisition acquisitionSettings, Optics opticsSettings, MeasureShiftSettings measureShiftSettings, SizeF? imageBeamShift)
        {
            // Settings objects are stored as given, not copied or checked for null.
            Area = area;
            AcquisitionSettings = acquisitionSettings;
            OpticsSettings = opticsSettings;
            MeasureShiftSettings = measureShiftSettings;
            ImageBeamShift = imageBeamShift;
        }

        /// <summary>
        /// Invited through the visitor pattern.
        /// </summary>
        /// <param name="plan">The autofunction plan visitor.</param>
        /// <returns>Should the visitor continue?</returns>
        public bool Accept(IAutofunctionPlanVisitor plan)
        {
            // `this` selects the DriftStabilizationPlanItem overload of Visit; a false return
            // stops the visitor.
            return plan.Visit(this);
        }

        /// <summary>
        /// Reset static data held between plan items
        /// </summary>
        public static void Reset()
        {
            // Both statics must be cleared together. Otherwise the next cluster would start from
            // the previous cluster's last position or be treated as already handled.
            IsHandledForCurrentCluster = false;
            LastPosition = null;
        }
    }
}
