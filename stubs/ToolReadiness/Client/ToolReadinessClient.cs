// Stand-in for the ToolReadiness client library and its server, in memory: a request gets an id; waiting for it runs
// the alignment modules (progress and module-complete event for each) and ends Ended, or UserCancelled once cancelled.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rendario.Applications.Common.Omp.Interface;
using ToolReadiness.Client.Interfaces;
using ToolReadiness.Shared.Models;
using ToolReadiness.Shared.Models.ServerSentEvents.Dto;

namespace ToolReadiness.Client
{
    public class ToolReadinessClient : IToolReadinessClient
    {
        private volatile bool cancelRequested;
        private bool disposed;

        public event EventHandler<AlignmentProgressEventDto> AlignmentProgressChanged;

        public event EventHandler<ModuleCompleteEventDto> OnModuleComplete;

        /// <summary>The modules the server runs for an alignment request.</summary>
        public List<AlignmentModule> Modules { get; } = new List<AlignmentModule>();

        /// <summary>The server's answer whether the alignments need a hole position.</summary>
        public bool HolePositionRequired { get; set; }

        /// <summary>The server's answer whether it is available.</summary>
        public bool ServerAvailable { get; set; } = true;

        /// <summary>The requests received, by id.</summary>
        public Dictionary<Guid, InputParameters> Requests { get; } = new Dictionary<Guid, InputParameters>();

        public Task<Guid> RequestNewAlignmentAsync(string applicationName, InputParameters inputParameters)
        {
            ThrowIfDisposed();
            var id = Guid.NewGuid();
            Requests.Add(id, inputParameters);
            cancelRequested = false;
            return Task.FromResult(id);
        }

        public Task<AlignmentExecutionStatus> WaitForAlignmentCompletionAsync(Guid alignmentRequestId)
        {
            ThrowIfDisposed();
            if (!Requests.ContainsKey(alignmentRequestId))
            {
                throw new ArgumentException($"Unknown alignment request {alignmentRequestId}", nameof(alignmentRequestId));
            }

            return Task.Run(() =>
            {
                foreach (var module in Modules)
                {
                    if (cancelRequested)
                    {
                        break;
                    }

                    AlignmentProgressChanged?.Invoke(this, module.Progress);
                    OnModuleComplete?.Invoke(this, module.Completion);
                }

                return cancelRequested ? AlignmentExecutionStatus.UserCancelled : AlignmentExecutionStatus.Ended;
            });
        }

        public Task CancelAlignmentAsync()
        {
            ThrowIfDisposed();
            cancelRequested = true;
            return Task.CompletedTask;
        }

        public Task<HolePositionRequirement> IsHolePositionRequired()
        {
            ThrowIfDisposed();
            return Task.FromResult(new HolePositionRequirement { Required = HolePositionRequired });
        }

        public Task<bool> IsServerAvailable()
        {
            ThrowIfDisposed();
            return Task.FromResult(ServerAvailable);
        }

        public Task<string> GetSystemType()
        {
            ThrowIfDisposed();
            return Task.FromResult(OmpFactory.Instrument.SystemType);
        }

        public void Dispose()
        {
            disposed = true;
        }

        private void ThrowIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(ToolReadinessClient));
            }
        }
    }
}
