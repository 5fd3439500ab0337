/*
 * Runs the wait-for-and-store activity and checks three things: it passes its image to the image
 * listener and the results exchange, it copies the gain reference into the destination folder at
 * most once, and it ends without output when the acquisition task is skipped or disposed. The test
 * class is itself the image listener and records each image it receives. A handler on the data
 * exchange records each announced image with its name. Each test runs the activity through its
 * functional-activity interface, and Dispose removes the per-instance temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Applications.Epu.Sequencer.Activities;
using Applications.SciencesAppsShared.Activities;
using Applications.SciencesAppsShared.Sequencer.Core.New;
using Applications.SciencesAppsShared.Tasks;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Tasks;
using Rendario.SharedObjects;
using Xunit;

namespace Tests.Sequencer
{
    /// <summary>
    /// Puts these tests in the xUnit collection named for the demo microscope, so they do not run
    /// in parallel with other tests in that collection.
    /// </summary>
    [Collection("Demo microscope")]
    public class WaitForAndStoreIntegratedImageActivityTests : IImageListener, IDisposable
    {
        /// <summary>
        /// Kept in a field so the tests can reach the acquisition task the factory last created and
        /// skip or dispose it before an execution.
        /// </summary>
        private readonly AcquireImageTaskFactory factory = new AcquireImageTaskFactory(OmpFactory.Instrument.Camera);
        private readonly List<MicroscopeImage> sent = new List<MicroscopeImage>();
        private readonly List<(MicroscopeImage, string)> announced = new List<(MicroscopeImage, string)>();
        /// <summary>
        /// A fresh folder name under the temp path for each test instance, so runs never see each
        /// other's copied files; nothing here creates the folder.
        /// </summary>
        private readonly string destination = Path.Combine(Path.GetTempPath(), "S1-" + Guid.NewGuid().ToString("N"));
        private readonly WaitForAndStoreIntegratedImageActivity activity;

        public WaitForAndStoreIntegratedImageActivityTests()
        {
            var dataExchange = new RecipeResultsDataExchangeService<MicroscopeImage>();
            dataExchange.RecipeResultsAvailable += (image, name) => announced.Add((image, name));
            // The gain-reference copy task reads the same demo camera as the acquisition factory,
            // and the first constructor argument is passed as null.
            activity = new WaitForAndStoreIntegratedImageActivity(null, factory, dataExchange, new CopyGainReferenceTask(OmpFactory.Instrument.Camera))
            {
                AcquisitionSettings = new Acquisition(),
                ImageListener = this,
                ShouldCopyGainReferenceFile = true,
                DestinationPath = destination,
            };
        }

        /// <summary>
        /// Explicit interface implementation that appends each image the activity hands to the
        /// listener, in order.
        /// </summary>
        void IImageListener.SendImage(IServiceProvider serviceProvider, MicroscopeImage image) => sent.Add(image);

        /// <summary>
        /// Runs after each test; Delete with true also removes any gain reference copied inside the
        /// folder.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(destination))
            {
                Directory.Delete(destination, true);
            }
        }

        /// <summary>
        /// Goes through IFunctionalActivity with a token that cannot be cancelled.
        /// </summary>
        private void Execute() => ((IFunctionalActivity)activity).Execute(CancellationToken.None);

        [Fact]
        public void Execute_SendsAndAnnouncesImage_CopiesGainReferenceOnlyOnce()
        {
            Execute();

            // Exactly one image was sent, and it is the same instance the activity exposes as
            // Image.
            Assert.Same(activity.Image, Assert.Single(sent));
            Assert.Equal((activity.Image, "Data Acquisition"), Assert.Single(announced));
            // The single file in the folder is the copied gain reference.
            var copied = Assert.Single(Directory.GetFiles(destination));
            // The activity clears its copy flag after the first copy, which is what limits copying
            // to once.
            Assert.False(activity.ShouldCopyGainReferenceFile);

            // Deleting the copy lets the second run show whether it would copy again.
            File.Delete(copied);
            Execute();

            Assert.Equal(2, sent.Count);
            // The second run sends another image but leaves the folder empty, because the flag is
            // now false.
            Assert.Empty(Directory.GetFiles(destination));

            // Aborted on a re-run: the earlier image is neither sent nor announced again.
            factory.LastCreatedTask.Dispose();
            Execute();
            // Image is reset to null rather than keeping the previous run's image.
            Assert.Null(activity.Image);
            Assert.Equal((2, 2), (sent.Count, announced.Count));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Execute_SkippedOrAbortedAcquisition_EndsQuietlyWithoutSending(bool aborted)
        {
            // Both branches act on the task before Execute: true disposes it, false skips the
            // acquisition.
            if (aborted)
            {
                factory.LastCreatedTask.Dispose();
            }
            else
            {
                factory.LastCreatedTask.Skip();
            }

            Execute();

            Assert.Null(activity.Image);
            Assert.Empty(sent);
            Assert.Empty(announced);
            // The folder is never created, so no gain reference was copied even though copying is
            // switched on.
            Assert.False(Directory.Exists(destination));
        }
    }
}
