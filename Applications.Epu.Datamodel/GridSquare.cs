/*
 * Mutable grid square holding its target locations, image data and stage state. Transaction runs a
 * caller's change under a lock owned by this instance, so two Transaction calls on the same square
 * never overlap, while the plain setters take no lock.
 */
using System;
using System.Collections.Generic;
using Rendario.Applications.Common.Types;
using Rendario.SharedObjects;

namespace Applications.Epu.Datamodel
{
    public class GridSquare : IGridSquare
    {
        private readonly object transactionLock = new object();

        public int Id { get; set; }

        /// <summary>
        /// Starts as an empty list, so readers see no target locations rather than null.
        /// </summary>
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

        public bool HasImage { get; set; }
        public ManagedObjectState State { get; set; }
        public int AtlasNodeId { get; set; }
        public DateTime Created { get; set; }
        public StagePosition StagePosition { get; set; }
        public bool Selected { get; set; }
    }
}
