// Stand-in for Rendario.Applications.Common.Tasks (the maker's task framework): thrown when a task or one of its steps failed.
using System;

namespace Rendario.Applications.Common.Tasks
{
    public class TaskFailedException : Exception
    {
        public TaskFailedException(string message)
            : base(message)
        {
        }
    }
}
