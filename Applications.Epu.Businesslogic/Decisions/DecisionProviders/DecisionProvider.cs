using Applications.Epu.Businesslogic.Decisions.Decision;
using Applications.SciencesAppsShared.DecisionService.Connection;
using DecisionService.Data.Enums;
using System;
using System.Diagnostics;
using System.Threading;

namespace Applications.Epu.Businesslogic.Decisions.DecisionProviders
{
    /// <summary>
    /// Asks the Decision Service for decisions and waits for them up to a timeout.
    /// </summary>
    public class DecisionProvider : IDecisionProvider
    {
        /// <summary>
        /// With a 2 s timeout this interval allows about 40 queries, plus the time each query
        /// takes.
        /// </summary>
        private static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(50);

        private IDecisionServiceConnectionSink DecisionServiceConnectionSink { get; }
        private TimeSpan Timeout { get; }

        public DecisionProvider(IDecisionServiceConnectionSink decisionServiceConnectionSink, TimeSpan timeout)
        {
            DecisionServiceConnectionSink = decisionServiceConnectionSink;
            Timeout = timeout;
        }

        /// <summary>
        /// The foil hole decision for the grid square; an empty selection when none came within the timeout.
        /// </summary>
        public IFoilHoleDecision GetFoilHoleDecision(int sessionId, int gridSquareId)
        {
            Stopwatch waited = Stopwatch.StartNew();
            // Queries at least once, even with a zero timeout. The wait can overrun the timeout by
            // one interval plus one query, and it blocks the calling thread throughout.
            while (true)
            {
                AreaDecision decision = DecisionServiceConnectionSink.GetDecisionAsync(sessionId, gridSquareId, DecisionType.FoilHole).Result;
                if (decision != null)
                {
                    return new FoilHoleDecision(decision.Value, decision.DecidedBy, null);
                }

                if (waited.Elapsed >= Timeout)
                {
                    // An empty selection tells callers that the timeout passed.
                    return new FoilHoleDecision(string.Empty, null, null);
                }

                Thread.Sleep(PollInterval);
            }
        }
    }
}
