/*
 * Marks a task that finds blobs in an image; it adds no members to ITask.
 */
using Rendario.Applications.Common.Tasks;

namespace Applications.Epu.Tasks
{
    public interface IFindBlobsInImageTask : ITask
    {
    }
}
