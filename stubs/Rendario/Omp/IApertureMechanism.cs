// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): an aperture mechanism
// of the column, holding apertures of which one (or none, when retracted) is inserted.
using System;
using System.Collections.Generic;

namespace Rendario.Applications.Common.Omp.Interface
{
    public interface IApertureMechanism
    {
        event EventHandler SelectedApertureChanged;
        event EventHandler<ApertureMechanismStateChangedEventArgs> ApertureMechanismStateChanged;

        ApertureMechanismId Id { get; }
        IEnumerable<Aperture> Apertures { get; }
        Aperture SelectedAperture { get; }
        ApertureMechanismState State { get; }
    }
}
