/*
 * Read view of a grid square; callers can set only the smart hole selection flag, and they run
 * grouped changes through Transaction.
 */
using System;
using System.Collections.Generic;
using Rendario.Applications.Common.Types;

namespace Applications.Epu.Datamodel
{
    public interface IGridSquare
    {
        int Id { get; }

        IEnumerable<ITargetLocation> TargetLocations { get; }
        void Transaction(Action action);
        string GridSquareImagePath { get; }
        bool IsSmartHoleSelectionDecisionKnown { get; set; }
        bool HasImage { get; }
        ManagedObjectState State { get; }
        int AtlasNodeId { get; }
    }
}
