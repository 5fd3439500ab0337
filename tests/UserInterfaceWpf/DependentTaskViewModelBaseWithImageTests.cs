/*
 * Tests DependentTaskViewModelBaseWithImage through a small subclass and hand-written fakes.
 * Setting IsActive enters and exits the fake task unless startup is initializing. Navigation lock
 * events drive IsRunning, a reload registers the activation handlers again, and session sync
 * events recompute IsAvailable. The fakes keep their events in public delegate fields so the tests
 * can raise them directly, and they count calls to Enter and Exit.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Applications.Epu.Datamodel;
using Applications.Epu.UseCases;
using Applications.Epu.UserInterfaceWpf.Models;
using Applications.Epu.UserInterfaceWpf.ViewModels;
using Applications.SciencesAppsShared.InfrastructureWpf.Utils;
using Xunit;

namespace Tests.UserInterfaceWpf
{
    public class DependentTaskViewModelBaseWithImageTests
    {
        /// <summary>
        /// The data service starts with a session so the view model can be available. The
        /// availability test clears it before building its view model.
        /// </summary>
        private readonly EpuDataService data = new EpuDataService { CurrentSession = new EpuSession() };
        private readonly SessionSync sync = new SessionSync();
        private readonly EnterableTask task = new EnterableTask();
        private readonly Startup startup = new Startup();

        // Entering completes in a thread pool continuation. The test host and the other tests keep the pool's threads
        // busy, and on a loaded machine the pool may take longer than the wait below to grow; give it threads up front.
        static DependentTaskViewModelBaseWithImageTests() => ThreadPool.SetMinThreads(Environment.ProcessorCount * 8, Environment.ProcessorCount * 8);

        [Fact]
        public void ActivationEntersTheTaskAndDeactivationExitsIt()
        {
            var viewModel = new TaskViewModel(data, sync, task, startup);
            var enterCompleted = new ManualResetEventSlim();
            viewModel.TaskEnterCompleted += (_, _) => enterCompleted.Set();

            viewModel.IsActive = true;
            // Enter and the first handler registration have both happened by the time the IsActive
            // setter returns, before the completion event arrives.
            Assert.Equal((1, 0, 1), (task.Entered, task.Exited, viewModel.Registrations));
            Assert.True(enterCompleted.Wait(TimeSpan.FromSeconds(30)));
            // Lock raises NavigationLockUpdated, and IsRunning follows Lock and Unlock.
            task.Lock(NavigationLockState.Lock);
            Assert.True(viewModel.IsRunning);
            task.Lock(NavigationLockState.Unlock);
            Assert.False(viewModel.IsRunning);
            // Invoking the field raises the handler the view model subscribed through the
            // interface. The count moving to 2 shows that a reload registers again.
            task.TaskReloaded(task, EventArgs.Empty);
            Assert.Equal(2, viewModel.Registrations);

            // Deactivating calls Exit once and does not enter again.
            viewModel.IsActive = false;
            Assert.Equal((1, 1), (task.Entered, task.Exited));
        }

        [Fact]
        public void NothingIsEnteredOrExitedWhileStartingUp()
        {
            // This is set before construction, so the view model sees startup in progress from the
            // start.
            startup.IsInitializing = true;
            var viewModel = new TaskViewModel(data, sync, task, startup);

            viewModel.IsActive = true;
            viewModel.IsActive = false;

            Assert.Equal((0, 0, 0), (task.Entered, task.Exited, viewModel.Registrations));
        }

        [Fact]
        public void AvailabilityIsRecomputedWhenSessionDataIsStoredOrChanged()
        {
            // With no current session the view model is unavailable, even though TaskAvailable is
            // true.
            data.CurrentSession = null;
            var viewModel = new TaskViewModel(data, sync, task, startup);
            Assert.False(viewModel.IsAvailable);

            data.CurrentSession = new EpuSession();
            sync.SessionDataStored(sync, EventArgs.Empty);
            Assert.True(viewModel.IsAvailable);

            // The new value is picked up once SessionDataChanged is raised.
            viewModel.TaskAvailable = false;
            sync.SessionDataChanged(sync, EventArgs.Empty);
            Assert.False(viewModel.IsAvailable);
        }

        /// <summary>
        /// Counts registrations and lets each test control IsAvailableInternal through
        /// TaskAvailable.
        /// </summary>
        private class TaskViewModel : DependentTaskViewModelBaseWithImage<string>
        {
            public TaskViewModel(IEpuDataService data, ISessionDataSyncService sync, IEnterableTask<string> task, IStartupManager startup)
                : base(data, sync, task, startup, new ImageExporter())
            {
            }

            public bool TaskAvailable { get; set; } = true;
            public int Registrations { get; private set; }

            protected override bool IsAvailableInternal() => TaskAvailable;
            protected override void RegisterActivationHandlers(IEnterableTask<string> task) => Registrations++;
        }

        private class ImageExporter : IImageExporter
        {
        }

        private class Startup : IStartupManager
        {
            public bool IsInitializing { get; set; }
        }

        private class SessionSync : ISessionDataSyncService
        {
            /// <summary>
            /// Each field starts as an empty delegate, so a test can invoke it even if nothing has
            /// subscribed. The explicit interface events add and remove handlers on these fields.
            /// </summary>
            public EventHandler SessionDataStored = delegate { };
            public EventHandler SessionDataChanged = delegate { };

            event EventHandler ISessionDataSyncService.SessionDataStored { add => SessionDataStored += value; remove => SessionDataStored -= value; }
            event EventHandler ISessionDataSyncService.SessionDataChanged { add => SessionDataChanged += value; remove => SessionDataChanged -= value; }
        }

        private class EnterableTask : IEnterableTask<string>
        {
            public EventHandler TaskReloaded = delegate { };
            public int Entered, Exited;

            public event EventHandler<NavigationLockState> NavigationLockUpdated;

            event EventHandler IEnterableTask<string>.TaskReloaded { add => TaskReloaded += value; remove => TaskReloaded -= value; }

            public void Lock(NavigationLockState state) => NavigationLockUpdated?.Invoke(this, state);
            /// <summary>
            /// Returns an already completed task, so entering finishes without waiting on the fake.
            /// </summary>
            public Task Enter() { Entered++; return Task.CompletedTask; }
            public void Exit() => Exited++;
            public void RegisterActionActivationHandler(string action, Action<bool> handler) { }
        }
    }
}
