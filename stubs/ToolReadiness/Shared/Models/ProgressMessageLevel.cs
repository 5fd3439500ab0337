// Stand-in for the ToolReadiness shared models (the alignment server's data contracts): level of a progress message.
namespace ToolReadiness.Shared.Models
{
    public enum ProgressMessageLevel
    {
        Status,
        Warning,
        Error
    }
}
