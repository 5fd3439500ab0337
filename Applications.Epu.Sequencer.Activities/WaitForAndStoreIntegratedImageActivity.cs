/*
 * Waits for an integrated image from an acquire-image task and, if asked, copies a gain reference
 * file using that image. It then passes the image to an optional listener and announces it as a
 * recipe result. The task is built once in the constructor and reused, so AcquisitionSettings is
 * applied to it again at the start of each execution. ShouldCopyGainReferenceFile clears itself
 * after a completed copy. A null result or an ObjectDisposedException leaves Image null and
 * publishes nothing.
 */
using System;
using System.Threading;

using Rendario.Applications.Common.Logging;
using Rendario.Applications.Common.Services;
using Rendario.Applications.Common.Tasks;
using Rendario.SharedObjects;
using Applications.SciencesAppsShared.Activities;
using Applications.SciencesAppsShared.Tasks;
using TemApp.Core.Utilities.Extensions;

namespace Applications.Epu.Sequencer.Activities
{
    public interface IWaitForAndStoreIntegratedImageActivity : Applications.SciencesAppsShared.Sequencer.Core.New.IFunctionalActivity
    {
        Acquisition AcquisitionSettings { get; set; }
        MicroscopeImage Image { get; set; }
        IImageListener ImageListener { get; set; }
        IServiceProvider ImageListenerServiceProvider { get; set; }
        bool ShouldCopyGainReferenceFile { get; set; }
        string DestinationPath { get; set; }
    }

    public class WaitForAndStoreIntegratedImageActivity : EpuActivityBase, IWaitForAndStoreIntegratedImageActivity
    {
        protected static readonly LogMessage Log = new LogMessage("EPU.Sequencer", typeof(StoppableEpuActivityBase));

        /// <summary>
        /// Built by the factory in the constructor. The factory itself is not kept.
        /// </summary>
        private readonly IAcquireImageTask task;
        private readonly IRecipeResultsDataExchangeService<MicroscopeImage> dxService;

        private ICopyGainReferenceTask CopyGainRefTask { get; }

        public Acquisition AcquisitionSettings { get; set; }
        public MicroscopeImage Image { get; set; }
        public IImageListener ImageListener { get; set; }
        public IServiceProvider ImageListenerServiceProvider { get; set; } = null;
        /// <summary>
        /// Whether to call (measurement) task ICopyGainReferenceTask.Execute().
        /// </summary>
        public bool ShouldCopyGainReferenceFile { get; set; }
        /// <summary>
        /// Destination (measurement) path for ICopyGainReferenceTask.
        /// </summary>
        public string DestinationPath { get; set; }

        public WaitForAndStoreIntegratedImageActivity(
            IStatusUpdateService statusUpdateService,
            IAcquireImageTaskFactory acquireImageTaskFactory,
            IRecipeResultsDataExchangeService<MicroscopeImage> recipeResultsDataExchangeService,
            ICopyGainReferenceTask copyGainRefTask)
            : base("WaitForAndStoreIntegratedImage", statusUpdateService)
        {
            // Only a null check. The factory is used just once below, so the result is discarded.
            _ = acquireImageTaskFactory.ThrowWhenNull(nameof(acquireImageTaskFactory));
            dxService = recipeResultsDataExchangeService.ThrowWhenNull(nameof(recipeResultsDataExchangeService));
            CopyGainRefTask = copyGainRefTask.ThrowWhenNull(nameof(copyGainRefTask));

            task = acquireImageTaskFactory.CreateAcquireImageTask();
        }

        protected override void OnExecute(CancellationToken cancellationToken)
        {
            // Pushed into the task on every run, so settings changed between runs take effect. A
            // null value is passed on unchanged.
            task.AcquisitionSettings = AcquisitionSettings;

            try
            {
                // Blocks until the task yields a result. The cancellation token is not given to
                // the task.
                Image = task.WaitForResult();
                if (Image == null)
                {
                    // task aborted (skipped) during waiting
                    return;
                }
                if (ShouldCopyGainReferenceFile)
                {
                    // copy gain reference file after integrated image has been acquired to get information about exposure time
                    CopyGainRefTask.Image = Image;
                    CopyGainRefTask.DestinationDirectory = DestinationPath;
                    CopyGainRefTask.Execute();
                    // Cleared only after Execute returns without throwing, so later runs skip the
                    // copy unless the flag is set again.
                    ShouldCopyGainReferenceFile = false;
                }
            }
            catch (ObjectDisposedException)
            {
                // An ObjectDisposedException raised while waiting or copying counts as an abort.
                // Clearing Image sends control into the skip branch below.
                Log.Developer2.Information($"Activity: {Id} aborted during execution.");
                Image = null;
            }

            // Only the catch path arrives here with a null Image. A null wait result has already
            // returned above without logging.
            if (Image == null)
            {
                Log.Developer2.Information($"Activity: {Id} skipped during execution.");
                return;
            }

            // The listener is optional, but the recipe-results notification below is sent either
            // way, after the listener.
            ImageListener?.SendImage(ImageListenerServiceProvider, Image);
            dxService.NotifyRecipeResultsAvailable(Image, "Data Acquisition");
        }
    }
}
