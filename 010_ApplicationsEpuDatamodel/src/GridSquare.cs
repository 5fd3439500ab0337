using System;
using System.Collections.Generic;

namespace Applications.Epu.Datamodel
{
    public class GridSquare : IGridSquare
    {
        public int Id { get; set; }

        public IEnumerable<ITargetLocation> TargetLocations { get; set; } = new List<ITargetLocation>();
        public string GridSquareImagePath { get; set; }
        public bool IsSmartHoleSelectionDecisionKnown { get; set; }

        /// <summary>Runs a change of the grid square as one: no other change runs meanwhile.</summary>
        public void Transaction(Action action)
        {
            lock (transactionLock)
            {
                action();
            }
        }

        private readonly object transactionLock = new object();
    }
}
