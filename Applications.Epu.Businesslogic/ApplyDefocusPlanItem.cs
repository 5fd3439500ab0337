using Rendario;
using Rendario.SharedObjects;
using Rendario.Applications.Common.Types;
using Applications.Epu.Datamodel;
using Rendario.Applications.Common.Tasks;

namespace Applications.Epu.Businesslogic
{
    /// <summary>
    /// Plan item that applies the autofocus defocus result to the optics settings.
    /// </summary>
    public class ApplyDefocusPlanItem : IAutofunctionPlanItem
    {        
        /// <summary>
        /// The microscope optics settings to alter.
        /// </summary>
        public Optics OpticsSettings
        {
            // Get-only: set once in the constructor, so the item cannot be pointed at other optics
            // after construction.
            get;
        }

        /// <summary>
        /// The newly computed defocus
        /// </summary>
        public double DefocusValue
        {
            get;
        }

        /// <summary>
        /// verbose/debug data that will be reported to the operator
        /// </summary>
        public string Details
        {
            get;
        }

        /// <summary>Initializes a new instance of the <see cref="ApplyDefocusPlanItem" /> class.</summary>
        /// <param name="opticsSettings">The microscope optics settings.</param>
        /// <param name="defocusValue">The newly computed defocus.</param>
        /// <param name="details">verbose/debug data that will be reported to the operator</param>
        public ApplyDefocusPlanItem(Optics opticsSettings, double defocusValue, string details)
        {
            // Values are stored as given; no null or range check is made here, so the visitor
            // receives exactly what the planner built.
            OpticsSettings = opticsSettings;
            DefocusValue = defocusValue;
            Details = details;
        }

        /// <summary>
        /// Invited through the visitor pattern.
        /// </summary>
        /// <param name="plan">The autofunction plan visitor.</param>
        /// <returns>Should the visitor continue?</returns>
        public bool Accept(IAutofunctionPlanVisitor plan)
        {
            // Double dispatch: `this` selects the ApplyDefocusPlanItem overload of Visit. The
            // returned flag decides whether the plan goes on to later items.
            return plan.Visit(this);
        }
    }
}
