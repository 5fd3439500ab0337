/*
 * Tests four things: what EpuOptimizeBeamModule registers online and offline, how
 * OptimizeBeamDatasetAlignmentsExecutor reports ToolReadiness modules and handles cancel and
 * server failure, when the vacuum position is requested and when the availability service answers
 * true, and the offline executor's run. Recorder, the status service given to everything here,
 * keeps each reported line with its kind and the magnification series at the time of the report.
 * Tests that change the shared instrument's system type set it back to "Demo" in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Applications.Epu.InfrastructureWpf;
using Applications.Epu.InfrastructureWpf.Helpers;
using Applications.SciencesAppsShared.Infrastructure.Common;
using Applications.SciencesAppsShared.InfrastructureWpf.UnityExtensions;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Services;
using Rendario.SharedObjects;
using ToolReadiness.Client;
using ToolReadiness.Shared.Models;
using ToolReadiness.Shared.Models.ServerSentEvents.Dto;
using Unity;
using Xunit;

namespace Tests.InfrastructureWpf
{
    [Collection("Demo microscope")]
    public class OptimizeBeamInfrastructureTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test starts with an
        /// empty recorder and a new client.
        /// </summary>
        private readonly Recorder status = new Recorder();
        private readonly ToolReadinessClient client = new ToolReadinessClient();

        [Fact]
        public async Task ModuleOnlineRegistersToolReadinessServicesAndDisposesTheirClient()
        {
            // Only the status service is registered first; the module registers everything else it
            // needs.
            var container = NewContainer(status);
            var module = new EpuOptimizeBeamModule(container);
            module.Initialize();

            var executor = container.Resolve<IOptimizeBeamDatasetAlignmentsExecutor>();
            Assert.IsType<OptimizeBeamDatasetAlignmentsExecutor>(executor);
            Assert.True(container.Resolve<IToolReadinessAvailabilityService>().IsAvailable);
            // Another executor disposed leaves the client that they share to the module.
            container.Resolve<IOptimizeBeamDatasetAlignmentsExecutor>().Dispose();
            Assert.Equal(AlignmentExecutionStatus.Ended, await executor.ExecuteDatasetAlignmentsAsync(null, null));

            // Disposing the module disposes the shared client: the availability service then
            // throws, while the executor returns Error instead of throwing.
            module.Dispose();
            Assert.Throws<ObjectDisposedException>(() => container.Resolve<IToolReadinessAvailabilityService>().IsAvailable);
            Assert.Equal(AlignmentExecutionStatus.Error, await executor.ExecuteDatasetAlignmentsAsync(null, null));
        }

        [Fact]
        public void ModuleOfflineRegistersOfflineServices()
        {
            // A temporary config file turns offline mode on for the module in the separate domain
            // below.
            var config = Path.GetTempFileName();
            File.WriteAllText(config, $"<configuration><appSettings><add key=\"{OfflineApplicationHelper.OfflineModeKey}\" value=\"true\"/></appSettings></configuration>");
            // The new domain reads its appSettings from the temporary file, so the module sees
            // offline mode without the test's own configuration changing.
            var domain = AppDomain.CreateDomain("offline", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                // Results come back across the domain boundary as strings through SetData and
                // GetData.
                domain.DoCallBack(InitializeModuleAndKeepRegistrations);
                Assert.Equal(nameof(OptimizeBeamDatasetAlignmentsExecutorOffline), domain.GetData("executor"));
                Assert.Equal(nameof(ToolReadinessAvailabilityServiceOffline) + " True", domain.GetData("availability"));
            }
            finally
            {
                // Unloaded and deleted in finally, so a failed assert does not leave the domain or
                // the file behind.
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        [Fact]
        public async Task ExecutorReportsModulesAndEnds()
        {
            // The modules cover every message level: Status, Warning and Error from ToolReadiness,
            // and an Error-level progress from another source.
            client.Modules.AddRange(new[]
            {
                Module("Gun", ProgressMessageLevel.Status, "ToolReadiness", null),
                Module("C2", ProgressMessageLevel.Warning, "ToolReadiness", null),
                Module("Coma", ProgressMessageLevel.Error, "ToolReadiness", "no beam"),
                Module("Other", ProgressMessageLevel.Error, "Microscope", null)
            });
            var executor = new OptimizeBeamDatasetAlignmentsExecutor(status, client);

            // Unset coordinates of the stage position are sent as 0, and a null site position is
            // sent as null.
            var result = await executor.ExecuteDatasetAlignmentsAsync(new StagePosition { X = 1, B = 2 }, null);

            Assert.Equal(AlignmentExecutionStatus.Ended, result);
            var request = client.Requests.Single().Value;
            Assert.Equal(new double?[] { 1, 0, 0, 0, 2 }, new[] { request.VacuumPosition.X, request.VacuumPosition.Y, request.VacuumPosition.Z, request.VacuumPosition.A, request.VacuumPosition.B });
            Assert.Null(request.SitePosition);
            // Progress lines appear only for the ToolReadiness source; Warning is reported as
            // status; a failed completion is an error that includes its message.
            Assert.Equal(new[]
            {
                "status: Gun: Gun progress", "status: Gun completed successfully.",
                "status: C2: C2 progress", "status: C2 completed successfully.",
                "error: Coma: Coma progress", "error: Coma completed with errors, no beam",
                "status: Other completed successfully."
            }, status.Lines);
        }

        [Fact]
        public async Task ExecutorCancelEndsUserCancelled()
        {
            client.Modules.AddRange(new[] { Module("Gun", ProgressMessageLevel.Status, "ToolReadiness", null), Module("C2", ProgressMessageLevel.Status, "ToolReadiness", null) });
            var executor = new OptimizeBeamDatasetAlignmentsExecutor(status, client);
            // The cancel is asked when the first module completes, so only the Gun progress and
            // completion lines are reported, which makes two lines.
            client.OnModuleComplete += (_, _) => executor.CancelAlignmentExecution();

            Assert.Equal(AlignmentExecutionStatus.UserCancelled, await executor.ExecuteDatasetAlignmentsAsync(null, null));
            Assert.Equal(2, status.Lines.Count);
        }

        [Theory]
        [InlineData("Demo", true)]
        [InlineData("Tundra", false)]
        public async Task ExecutorVacuumPositionFromServerElseNotTundraAndErrorWhenServerFails(string systemType, bool defaultRequested)
        {
            OmpFactory.Instrument.SystemType = systemType;
            // For Demo the server says no position is needed; for Tundra it says one is.
            client.HolePositionRequired = !defaultRequested;
            var executor = new OptimizeBeamDatasetAlignmentsExecutor(status, client);
            try
            {
                Assert.Equal(!defaultRequested, executor.IsVacuumPositionRequested());
                // Once the client is disposed the server cannot answer, and the executor requests
                // a position for Demo but not for Tundra.
                client.Dispose();
                Assert.Equal(defaultRequested, executor.IsVacuumPositionRequested());
                if (defaultRequested)
                {
                    // With the client disposed, a run ends in Error.
                    Assert.Equal(AlignmentExecutionStatus.Error, await executor.ExecuteDatasetAlignmentsAsync(null, null));
                }
            }
            finally
            {
                // Reset in finally because the system type is shared static state.
                OmpFactory.Instrument.SystemType = "Demo";
            }
        }

        [Fact]
        public void AvailabilityAskedOnceAndFalseForAnUnavailableServerOrL120C()
        {
            OmpFactory.Instrument.SystemType = "L120C";
            try
            {
                var service = new ToolReadinessAvailabilityService(client);
                // An L120C system gives false even though the server is available.
                Assert.False(service.IsAvailable);
                OmpFactory.Instrument.SystemType = "Demo";
                // Changing the system type does not change an existing service's answer, so the
                // first answer is kept.
                Assert.False(service.IsAvailable);
                Assert.True(new ToolReadinessAvailabilityService(client).IsAvailable);
                // A new service gives false when the server reports that it is unavailable.
                client.ServerAvailable = false;
                Assert.False(new ToolReadinessAvailabilityService(client).IsAvailable);
            }
            finally
            {
                OmpFactory.Instrument.SystemType = "Demo";
            }
        }

        [Fact]
        public async Task OfflineExecutorSwitchesMagnificationSeriesAndCompletes()
        {
            var projection = OmpFactory.Instrument.Column.Optics.Projection;
            var before = projection.MagnificationSeries;

            var result = await new OptimizeBeamDatasetAlignmentsExecutorOffline(status).ExecuteDatasetAlignmentsAsync(null, null);

            Assert.Equal(AlignmentExecutionStatus.Completed, result);
            Assert.Equal(new[] { "status: Optimize beam phase 1", "status: Optimize beam phase 2", "status: Optimize beam completed" }, status.Lines);
            // Each entry is the series at the time of the matching status line: Mag2, then Mag1,
            // then the series from before the run.
            Assert.Equal(new[] { MagnificationSeries.Mag2, MagnificationSeries.Mag1, before }, status.Series.ToArray());
            Assert.Equal(before, projection.MagnificationSeries);
        }

        /// <summary>
        /// Builds a module with one progress message and a completion that succeeds only when no
        /// error message is given.
        /// </summary>
        private static AlignmentModule Module(string name, ProgressMessageLevel level, string source, string error) => new AlignmentModule
        {
            Progress = new AlignmentProgressEventDto { ModuleName = name, Message = name + " progress", Level = level, Source = source },
            Completion = new ModuleCompleteEventDto { ModuleDisplayName = name, Success = error == null, ErrorMessage = error }
        };

        private static IUnityContainerProxy NewContainer(IStatusUpdateService statusUpdateService)
        {
            var unity = new UnityContainer();
            unity.RegisterInstance(statusUpdateService);
            return new UnityContainerProxy(unity);
        }

        /// <summary>
        /// Runs inside the offline domain and stores the executor's type name and the availability
        /// service's type and answer for the test to read.
        /// </summary>
        private static void InitializeModuleAndKeepRegistrations()
        {
            var container = NewContainer(new Recorder());
            new EpuOptimizeBeamModule(container).Initialize();
            var availability = container.Resolve<IToolReadinessAvailabilityService>();
            AppDomain.CurrentDomain.SetData("executor", container.Resolve<IOptimizeBeamDatasetAlignmentsExecutor>().GetType().Name);
            AppDomain.CurrentDomain.SetData("availability", $"{availability.GetType().Name} {availability.IsAvailable}");
        }
    }

    /// <summary>
    /// Each report is stored with its kind as a prefix, and Series keeps the magnification series
    /// at each report, at the same index as the line in Lines.
    /// </summary>
    internal class Recorder : IStatusUpdateService
    {
        public List<string> Lines { get; } = new List<string>();
        public List<MagnificationSeries> Series { get; } = new List<MagnificationSeries>();

        public void ReportError(string message) => Add("error: " + message);
        public void ReportMessage(string message) => Add("message: " + message);
        public void ReportNotification(string message) => Add("notification: " + message);
        public void ReportStatus(string message) => Add("status: " + message);

        private void Add(string line)
        {
            Lines.Add(line);
            Series.Add(OmpFactory.Instrument.Column.Optics.Projection.MagnificationSeries);
        }
    }
}
