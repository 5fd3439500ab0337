// Stand-in for the ToolReadiness shared models (the alignment server's data contracts): whether the alignments need a hole (vacuum) position.
namespace ToolReadiness.Shared.Models
{
    public class HolePositionRequirement
    {
        public bool Required { get; set; }
    }
}
