// Stand-in for the SciencesAppsShared sequencer: an activity the sequencer executes.
using System.Threading;

namespace Applications.SciencesAppsShared.Sequencer.Core.New
{
    public interface IFunctionalActivity
    {
        void Execute(CancellationToken cancellationToken);
    }
}
