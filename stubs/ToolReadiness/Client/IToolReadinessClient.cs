// Stand-in for the ToolReadiness client library: the client of the server that runs the microscope's alignments.
using System;
using System.Threading.Tasks;
using ToolReadiness.Shared.Models;
using ToolReadiness.Shared.Models.ServerSentEvents.Dto;

namespace ToolReadiness.Client.Interfaces
{
    public interface IToolReadinessClient : IDisposable
    {
        event EventHandler<AlignmentProgressEventDto> AlignmentProgressChanged;

        event EventHandler<ModuleCompleteEventDto> OnModuleComplete;

        Task<Guid> RequestNewAlignmentAsync(string applicationName, InputParameters inputParameters);

        Task<AlignmentExecutionStatus> WaitForAlignmentCompletionAsync(Guid alignmentRequestId);

        Task CancelAlignmentAsync();

        Task<HolePositionRequirement> IsHolePositionRequired();

        Task<bool> IsServerAvailable();

        Task<string> GetSystemType();
    }
}
