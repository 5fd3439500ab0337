/*
 * Read-only validatable foil-hole decision: the selected holes as a string, and the decider.
 */
using Applications.SciencesAppsShared.DecisionService.Validation;

namespace Applications.Epu.Businesslogic.Decisions.Decision
{
    public interface IFoilHoleDecision: IValidatable
    {
        string SelectedFoilHoles { get; }
        string DecidedBy { get; }
    }
}
