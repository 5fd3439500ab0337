// Stand-in for Rendario.Applications.Common.Tasks (the maker's task library): creates image acquisition tasks.
namespace Rendario.Applications.Common.Tasks
{
    public interface IAcquireImageTaskFactory
    {
        IAcquireImageTask CreateAcquireImageTask();
    }
}
