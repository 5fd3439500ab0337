// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): the aperture
// mechanisms of the demo microscope's column; the column reports each mechanism's state changes to the
// subscribers of every mechanism.
using System;
using System.Collections.Generic;

namespace Rendario.Applications.Common.Omp.Interface
{
    public partial class InstrumentColumn
    {
        public InstrumentColumn()
        {
            ApertureMechanisms = new[]
            {
                new ApertureMechanism(this, ApertureMechanismId.C2Aperture, 50, 70, 150),
                new ApertureMechanism(this, ApertureMechanismId.ObjectiveAperture, 70, 100)
            };
        }

        internal event EventHandler<ApertureMechanismStateChangedEventArgs> ApertureMechanismStateChanged;

        public IEnumerable<ApertureMechanism> ApertureMechanisms { get; }

        internal void OnApertureMechanismStateChanged(ApertureMechanism mechanism) =>
            ApertureMechanismStateChanged?.Invoke(mechanism, new ApertureMechanismStateChangedEventArgs(mechanism.Id, mechanism.State));
    }
}
