/*
 * Edits a sample's grid squares on a private copy. The constructor copies the sample's current
 * list, RemoveGridSquares and AddGridSquare change that copy under one lock, and Dispose writes it
 * back sorted by atlas node id. Until Dispose runs, the sample still shows its old grid squares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendario.SharedObjects;

namespace Applications.Epu.Datamodel
{
    /// <summary>Collects the grid squares of a sample (safe to call from parallel threads) and stores them on Dispose.</summary>
    public class GridSquaresManager : IGridSquaresManager
    {
        private readonly object sync = new object();
        private readonly Sample sample;
        private readonly List<IGridSquare> gridSquares;

        public GridSquaresManager(Sample sample)
        {
            this.sample = sample;
            // ToList copies the list, so later changes stay invisible to the sample until Dispose.
            gridSquares = sample.GridSquares.ToList();
        }

        public void RemoveGridSquares()
        {
            lock (sync)
            {
                gridSquares.Clear();
            }
        }

        public void AddGridSquare(int atlasNodeId, DateTime created, StagePosition stagePosition, bool selected)
        {
            // The atlas node id also serves as the grid square id; adding the same id twice keeps
            // both entries.
            var gridSquare = new GridSquare { Id = atlasNodeId, AtlasNodeId = atlasNodeId, Created = created, StagePosition = stagePosition, Selected = selected };
            lock (sync)
            {
                gridSquares.Add(gridSquare);
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                // Ids added as 7, 3, 5 are stored as 3, 5, 7; calling Dispose again writes the
                // current copy again.
                sample.GridSquares = gridSquares.OrderBy(g => g.AtlasNodeId).ToArray();
            }
        }
    }
}
