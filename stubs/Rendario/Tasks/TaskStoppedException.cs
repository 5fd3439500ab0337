// Stand-in for Rendario.Applications.Common.Tasks (the maker's task framework): thrown when a task was stopped.
using System;

namespace Rendario.Applications.Common.Tasks
{
    public class TaskStoppedException : Exception
    {
        public TaskStoppedException()
            : base("The task has been stopped.")
        {
        }
    }
}
