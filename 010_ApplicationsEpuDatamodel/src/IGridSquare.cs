using System;
using System.Collections.Generic;

namespace Applications.Epu.Datamodel
{
    public interface IGridSquare
    {
        int Id { get; }

        IEnumerable<ITargetLocation> TargetLocations { get; }
        void Transaction(Action action);
        string GridSquareImagePath { get; }
        bool IsSmartHoleSelectionDecisionKnown { get; set; }
    }
}
