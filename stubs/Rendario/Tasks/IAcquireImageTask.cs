// Stand-in for Rendario.Applications.Common.Tasks (the maker's task library): a task that acquires one image.
using Rendario.SharedObjects;

namespace Rendario.Applications.Common.Tasks
{
    public interface IAcquireImageTask
    {
        Acquisition AcquisitionSettings { set; }

        MicroscopeImage WaitForResult();
    }
}
