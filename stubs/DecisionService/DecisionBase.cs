// Stand-in for the Decision Service client library (Applications.SciencesAppsShared.DecisionService): base of a decision,
// made with the validator that checks it.
using Applications.SciencesAppsShared.DecisionService.Validation;

namespace Applications.SciencesAppsShared.DecisionService.Decisions
{
    public abstract class DecisionBase : IValidatable
    {
        protected DecisionBase(IValidator validator)
        {
        }
    }
}
