// Stand-in for the Decision Service client library (Applications.SciencesAppsShared.DecisionService): the program's
// connection to the Decision Service server.
using System.Threading.Tasks;
using global::DecisionService.Data.Enums;

namespace Applications.SciencesAppsShared.DecisionService.Connection
{
    public interface IDecisionServiceConnectionSink
    {
        Task NotifySessionCreatedAsync(int sessionId, string sessionName, GridType gridType);
        Task<DecisionArea> GetAreaAsync(int sessionId, int areaId);
        Task RegisterAreaAsync(int sessionId, int areaId, AreaType areaType);
        Task DeleteMatchingDecision(int sessionId, int areaId, DecisionType decisionType);
        Task<AreaDecision> GetDecisionAsync(int sessionId, int areaId, DecisionType decisionType);
    }
}
