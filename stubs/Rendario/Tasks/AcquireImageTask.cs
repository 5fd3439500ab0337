// Stand-in for Rendario.Applications.Common.Tasks (the maker's task library): acquires an image with the demo camera;
// a skipped task gives no image, a disposed (aborted) one throws ObjectDisposedException.
using System;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.SharedObjects;

namespace Rendario.Applications.Common.Tasks
{
    public class AcquireImageTask : IAcquireImageTask, IDisposable
    {
        private readonly Camera camera;
        private bool skipped;
        private bool disposed;

        public AcquireImageTask(Camera camera)
        {
            this.camera = camera;
        }

        public Acquisition AcquisitionSettings { get; set; }

        public void Skip() => skipped = true;

        public MicroscopeImage WaitForResult()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(AcquireImageTask));
            }

            return skipped ? null : camera.Acquire(AcquisitionSettings);
        }

        public void Dispose() => disposed = true;
    }
}
