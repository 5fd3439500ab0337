/*
 * Immutable decision that holds the selected foil holes as a single string and who decided them;
 * validation goes to the base class through the supplied validator.
 */
using Applications.SciencesAppsShared.DecisionService.Decisions;
using Applications.SciencesAppsShared.DecisionService.Validation;

namespace Applications.Epu.Businesslogic.Decisions.Decision
{
    public class FoilHoleDecision : DecisionBase, IFoilHoleDecision
    {
        public FoilHoleDecision(string foilHoleDecisionResult, string decidedBy, IValidator validator) : base(validator)
        {
            this.SelectedFoilHoles = foilHoleDecisionResult;
            this.DecidedBy = decidedBy;
        }

        public string SelectedFoilHoles { get; }
        public string DecidedBy { get; }
    }
}
