// Stand-in for Rendario.Applications.Common.Tasks (the maker's task library): creates acquisition tasks on the demo camera.
using Rendario.Applications.Common.Omp.Interface;

namespace Rendario.Applications.Common.Tasks
{
    public class AcquireImageTaskFactory : IAcquireImageTaskFactory
    {
        private readonly Camera camera;

        public AcquireImageTaskFactory(Camera camera)
        {
            this.camera = camera;
        }

        /// <summary>The task created last, so that the caller (the sequencer) can skip or abort it.</summary>
        public AcquireImageTask LastCreatedTask { get; private set; }

        public IAcquireImageTask CreateAcquireImageTask() => LastCreatedTask = new AcquireImageTask(camera);
    }
}
