using System;
using System.Threading.Tasks;
using Rendario.SharedObjects;
using ToolReadiness.Shared.Models;

namespace Applications.Epu.InfrastructureWpf.Helpers
{
    /// <summary>
    /// An interface to execute the Optimize beam.
    /// </summary>
    public interface IOptimizeBeamDatasetAlignmentsExecutor : IDisposable
    {
        /// <summary>
        /// Executes the Optimize beam.
        /// </summary>
        /// <param name="vacuumStagePosition">The vacuum stage position standby location (for autoloaders).</param>
        /// <param name="sacrificialArea">The sacrificial area standby location (for cryo setups).</param>
        /// <returns>The execution status</returns>
        Task<AlignmentExecutionStatus> ExecuteDatasetAlignmentsAsync(StagePosition? vacuumStagePosition, StagePosition? sacrificialArea);

        /// <summary>
        /// Cancels the execution of current alignment.
        /// </summary>
        void CancelAlignmentExecution();

        /// <summary>
        /// Checks if the Vacuum Position will be requested.
        /// </summary>
        /// <returns>True if vacuum position is requested</returns>
        bool IsVacuumPositionRequested();
    }
}
