// Stand-in for the ToolReadiness shared models (the alignment server's data contracts): progress message of an alignment module, sent by the server.
namespace ToolReadiness.Shared.Models.ServerSentEvents.Dto
{
    public class AlignmentProgressEventDto
    {
        public string ModuleName { get; set; }
        public string Message { get; set; }
        public string Source { get; set; }
        public ProgressMessageLevel Level { get; set; }
    }
}
