// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's task helpers: observes a task's failure so it is
// handed to the given handler (or just observed) instead of being lost.
using System;
using System.Threading.Tasks;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Utils
{
    public static class TaskExtensions
    {
        public static Task HandleFaulted(this Task task, Action<Exception> onFaulted) =>
            task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    onFaulted?.Invoke(t.Exception.GetBaseException());
                }
            });
    }
}
