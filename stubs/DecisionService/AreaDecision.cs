// Stand-in for the Decision Service client library (Applications.SciencesAppsShared.DecisionService): a decision the
// Decision Service made for an area (its value is the decider's JSON answer).
namespace Applications.SciencesAppsShared.DecisionService.Connection
{
    public class AreaDecision
    {
        public string Value { get; set; }
        public string DecidedBy { get; set; }
    }
}
