/*
 * Declares how callers get the foil hole decision for one grid square of a session.
 */
using Applications.Epu.Businesslogic.Decisions.Decision;

namespace Applications.Epu.Businesslogic.Decisions.DecisionProviders
{
    public interface IDecisionProvider
    {
        IFoilHoleDecision GetFoilHoleDecision(int sessionId, int gridSquareId);
    }
}
