/*
 * Base for EPU sequencer activities. Each instance gets its own Guid and a fixed name, and keeps
 * the status update service for subclasses. Execute passes the token straight to OnExecute.
 */
using System;
using System.Threading;

using Rendario.Applications.Common.Services;
using Applications.SciencesAppsShared.Sequencer.Core.New;

namespace Applications.Epu.Sequencer.Activities
{
    /// <summary>
    /// An EPU activity: runs OnExecute when the sequencer executes it.
    /// </summary>
    public abstract class EpuActivityBase : IFunctionalActivity
    {
        protected EpuActivityBase(string name, IStatusUpdateService statusUpdateService)
        {
            Name = name;
            StatusUpdateService = statusUpdateService;
        }

        public Guid Id { get; } = Guid.NewGuid();

        public string Name { get; }

        protected IStatusUpdateService StatusUpdateService { get; }

        public void Execute(CancellationToken cancellationToken)
        {
            // No cancellation check happens here; honouring the token is left to OnExecute.
            OnExecute(cancellationToken);
        }

        protected abstract void OnExecute(CancellationToken cancellationToken);
    }
}
