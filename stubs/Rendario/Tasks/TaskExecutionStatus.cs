// Stand-in for Rendario.Applications.Common.Tasks (the maker's task framework): the states of a controllable task.
namespace Rendario.Applications.Common.Tasks
{
    public enum TaskExecutionStatus
    {
        Ready,
        Running,
        Paused,
        Completed,
        Stopped,
        Failed
    }
}
