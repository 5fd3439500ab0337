// Stand-in for the Decision Service client library (Applications.SciencesAppsShared.DecisionService): a decision the
// Decision Service made for an area (its value is the decider's JSON answer).
using global::DecisionService.Data.Enums;

namespace Applications.SciencesAppsShared.DecisionService.Connection
{
    public class AreaDecision
    {
        public int AreaId { get; set; }
        public DecisionType DecisionType { get; set; }
        public string Value { get; set; }
        public string DecidedBy { get; set; }
    }
}
