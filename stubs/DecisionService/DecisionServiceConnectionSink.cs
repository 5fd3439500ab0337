// Stand-in for the Decision Service server and its connection (Applications.SciencesAppsShared.DecisionService): an
// in-memory server keeping sessions, areas and decisions. The decisions are the server's answer: its caller gives them
// through PublishDecision.
using System.Collections.Concurrent;
using System.Threading.Tasks;
using global::DecisionService.Data.Enums;

namespace Applications.SciencesAppsShared.DecisionService.Connection
{
    public class DecisionServiceConnectionSink : IDecisionServiceConnectionSink
    {
        public ConcurrentDictionary<int, (string Name, GridType GridType)> Sessions { get; } = new ConcurrentDictionary<int, (string, GridType)>();
        public ConcurrentDictionary<(int SessionId, int AreaId), DecisionArea> Areas { get; } = new ConcurrentDictionary<(int, int), DecisionArea>();
        public ConcurrentDictionary<(int SessionId, int AreaId, DecisionType Type), AreaDecision> Decisions { get; } = new ConcurrentDictionary<(int, int, DecisionType), AreaDecision>();

        public void PublishDecision(int sessionId, int areaId, DecisionType decisionType, string value, string decidedBy) =>
            Decisions[(sessionId, areaId, decisionType)] = new AreaDecision { Value = value, DecidedBy = decidedBy };

        public Task NotifySessionCreatedAsync(int sessionId, string sessionName, GridType gridType)
        {
            Sessions[sessionId] = (sessionName, gridType);
            return Task.CompletedTask;
        }

        public Task<DecisionArea> GetAreaAsync(int sessionId, int areaId) =>
            Task.FromResult(Areas.TryGetValue((sessionId, areaId), out DecisionArea area) ? area : null);

        public Task RegisterAreaAsync(int sessionId, int areaId, AreaType areaType)
        {
            Areas[(sessionId, areaId)] = new DecisionArea { Id = areaId, AreaType = areaType };
            return Task.CompletedTask;
        }

        public Task DeleteMatchingDecision(int sessionId, int areaId, DecisionType decisionType)
        {
            Decisions.TryRemove((sessionId, areaId, decisionType), out _);
            return Task.CompletedTask;
        }

        public Task<AreaDecision> GetDecisionAsync(int sessionId, int areaId, DecisionType decisionType) =>
            Task.FromResult(Decisions.TryGetValue((sessionId, areaId, decisionType), out AreaDecision decision) ? decision : null);
    }
}
