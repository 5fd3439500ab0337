// Stand-in for the ToolReadiness shared models (the alignment server's data contracts): an alignment module has completed, sent by the server.
namespace ToolReadiness.Shared.Models.ServerSentEvents.Dto
{
    public class ModuleCompleteEventDto
    {
        public string ModuleDisplayName { get; set; }
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
    }
}
