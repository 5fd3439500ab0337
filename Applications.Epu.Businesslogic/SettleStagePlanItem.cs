using System;
using Rendario;
using Rendario.Applications.Common.Types;
using Applications.Epu.Datamodel;
using Rendario.Applications.Common.Tasks;

namespace Applications.Epu.Businesslogic
{
    /// <summary>
    /// Plan item instructs the plan visitor to allow the stage to settle for a 
    /// period of time.
    /// </summary>
    public class SettleStagePlanItem : IAutofunctionPlanItem
    {
        /// <summary>
        /// The time to settle the stage for.
        /// </summary>
        public TimeSpan SettlingTime
        {
            // Stored as given; the constructor does not reject zero or negative spans.
            get;
        }

        /// <summary>
        /// verbose/debug data that will be reported to the operator
        /// </summary>
        public string Details
        {
            get;
        }

        /// <summary>Initializes a new instance of the <see cref="SettleStagePlanItem" /> class.</summary>
        /// <param name="settlingTime">The Timespan for which to settle the stage.</param>
        /// <param name="details">verbose/debug data that will be reported to the operator</param>
        public SettleStagePlanItem(TimeSpan settlingTime, string details)
        {
            // No validation; zero or negative settling times reach the visitor unchanged.
            SettlingTime = settlingTime;
            Details = details;
        }

        /// <summary>
        /// Invited through the visitor pattern.
        /// </summary>
        /// <param name="plan">The autofunction plan visitor.</param>
        /// <returns>Should the visitor continue?</returns>
        public bool Accept(IAutofunctionPlanVisitor plan)
        {
            // `this` selects the SettleStagePlanItem overload of Visit; a false return stops the
            // visitor.
            return plan.Visit(this);
        }
    }
}
