/*
 * Adds no members of its own; it passes the name and status service on to EpuActivityBase.
 */
using Rendario.Applications.Common.Services;

namespace Applications.Epu.Sequencer.Activities
{
    public abstract class StoppableEpuActivityBase : EpuActivityBase
    {
        protected StoppableEpuActivityBase(string name, IStatusUpdateService statusUpdateService)
            : base(name, statusUpdateService)
        {
        }
    }
}
