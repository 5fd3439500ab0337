// Stand-in for the ToolReadiness server: an alignment module the in-memory server runs, with the progress message
// and the completion it reports (given by whoever sets up the server).
using ToolReadiness.Shared.Models.ServerSentEvents.Dto;

namespace ToolReadiness.Client
{
    public class AlignmentModule
    {
        public AlignmentProgressEventDto Progress { get; set; }
        public ModuleCompleteEventDto Completion { get; set; }
    }
}
