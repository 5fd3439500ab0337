using System.Drawing;
using Rendario;
using Rendario.SharedObjects;
using Rendario.Applications.Common.Types;
using Applications.Epu.Datamodel;
using Rendario.Applications.Common.Tasks;

namespace Applications.Epu.Businesslogic
{
    /// <summary>
    /// An Autofunction plan item descibing an Autofocus area.
    /// </summary>
    public class AutofocusPlanItem : IAutofunctionPlanItem
    {
        /// <summary>
        /// Flag indicating that cluster has been handled.  In this case, since the Autofocus
        /// item is the only one to visit all areas in the cluster (to decide which is best to select),
        /// the autofocus plan item indicates to the other plan items that they can ignore
        /// the areas in this cluster
        /// </summary>
        public static bool IsHandledForCurrentCluster
        {
            // Static, so one value is shared by every instance and every plan. It must be cleared
            // with Reset before the next cluster, or a stale true carries over and other plan
            // items keep ignoring that cluster's areas.
            get;
            set;
        }
      
        /// <summary>
        /// The area which is to be autofocused.
        /// </summary>
        public IAutoFunctionArea Area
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
        /// The current beam position.  Shift to use when measuring focus.
        /// </summary>
        public SizeF? ImageBeamShift
        {
            // Null when no beam shift was passed to the constructor.
            get;
        }


        /// <summary>
        /// Maximum focus change in metres
        /// </summary>
        public double MaximumFocusChange
        {
            // This and the four settable properties below are not set by the constructor. They
            // stay at their defaults (0 and false) unless assigned after construction.
            get;
            set;
        }

        /// <summary>
        /// Maximum number of iterations
        /// </summary>
        public int MaximumIterations
        {
            get;
            set;
        }

        /// <summary>
        /// Desired defocus to apply before measuring defocus value.
        /// </summary>
        public double DesiredDefocus
        {
            get;
            set;
        }

        /// <summary>
        /// Continue autofocus until this defocus value is achieved.
        /// </summary>
        public double IterateToDefocus
        {
            get;
            set;
        }

        /// <summary>
        /// Does the calculation use three images to come to the computation
        /// </summary>
        public bool UseThreeImageMethod
        {
            get;
            set;
        }

        /// <summary>
        /// The calculated stage position which keeps the area centred during autofocus.
        /// </summary>
        public StagePosition? StageShift
        {
            // Null when no stage position was passed to the constructor.
            get;
        }
        
        /// <summary>
        /// The delay to wait after the stage has shifted.
        /// </summary>
        public double? DelayAfterStageShift
        {
            // Settable, unlike StageShift, so the delay can be changed after construction while
            // the target position cannot.
            get;
            set;
        }

        /// <summary>
        /// verbose/debug information that will be shown to the operator
        /// </summary>
        public string Details
        {
            get;
        }


        /// <summary>Initializes a new instance of the <see cref="AutofocusPlanItem" /> class.</summary>
        /// <param name="area">The current autofocus area.</param>
        /// <param name="acquisitionSettings">The microscope acquisition settings.</param>
        /// <param name="opticsSettings">The microscope optics settings.</param>
        /// <param name="measureShiftSettings">The setting to use when measuring image shift.</param>
        /// <param name="imageBeamShift">The current image beam shift.</param>
        /// <param name="stageShift">The stage position to stabilise the stage on the focus area.</param>
        /// <param name="delayAfterStageShift">The delay to wait after stage shift before continue.</param>
        /// <param name="details">verbose/debug information that will be shown to the operator</param>
        public AutofocusPlanItem(IAutoFunctionArea area, Acquisition acquisitionSettings, Optics opticsSettings, MeasureShiftSettings measureShiftSettings, SizeF? imageBeamShift, StagePosition? stageShift, double? delayAfterStageShift, string details)
        {
            // Settings objects are stored as given, not copied or checked for null.
            Area = area;
            AcquisitionSettings = acquisitionSettings;
            OpticsSettings = opticsSettings;
            MeasureShiftSettings = measureShiftSettings;
            ImageBeamShift = imageBeamShift;
            StageShift = stageShift;
            DelayAfterStageShift = delayAfterStageShift;
            Details = details;
        }

        /// <summary>
        /// Invited through the visitor pattern.
        /// </summary>
        /// <param name="plan">The autofunction plan visitor.</param>
        /// <returns>Should the visitor continue?</returns>
        public bool Accept(IAutofunctionPlanVisitor plan)
        {
            // `this` selects the AutofocusPlanItem overload of Visit; a false return stops the
            // visitor.
            return plan.Visit(this);
        }

        /// <summary>
        /// Reset static data held between plan items
        /// </summary>
        public static void Reset()
        {
            // Only the shared cluster flag is cleared; the instance settings of existing items are
            // untouched.
            IsHandledForCurrentCluster = false;
        }
    }
}
