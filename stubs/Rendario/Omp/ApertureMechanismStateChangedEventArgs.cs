// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): a mechanism's new state.
using System;

namespace Rendario.Applications.Common.Omp.Interface
{
    public class ApertureMechanismStateChangedEventArgs : EventArgs
    {
        public ApertureMechanismStateChangedEventArgs(ApertureMechanismId mechanismId, ApertureMechanismState state)
        {
            MechanismId = mechanismId;
            State = state;
        }

        public ApertureMechanismId MechanismId { get; }
        public ApertureMechanismState State { get; }
    }
}
