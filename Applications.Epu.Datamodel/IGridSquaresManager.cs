using System;
using Rendario.SharedObjects;

namespace Applications.Epu.Datamodel
{
    /// <summary>Changes the grid squares of a sample; the changes take effect when it is disposed.</summary>
    public interface IGridSquaresManager : IDisposable
    {
        /// <summary>
        /// Clears the pending list. The sample keeps its squares until Dispose.
        /// </summary>
        void RemoveGridSquares();
        void AddGridSquare(int atlasNodeId, DateTime created, StagePosition stagePosition, bool selected);
    }
}
