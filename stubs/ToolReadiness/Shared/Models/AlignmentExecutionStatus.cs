// Stand-in for the ToolReadiness shared models (the alignment server's data contracts): how an alignment run ended.
namespace ToolReadiness.Shared.Models
{
    public enum AlignmentExecutionStatus
    {
        NotStarted,
        UserCancelled,
        Failed,
        Ended,
        Error,
        Completed
    }
}
