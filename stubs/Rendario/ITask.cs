// Stand-in for Rendario.Applications.Common.Tasks (the maker's task library): a task that is executed once set up.
namespace Rendario.Applications.Common.Tasks
{
    public interface ITask
    {
        void Execute();
    }
}
