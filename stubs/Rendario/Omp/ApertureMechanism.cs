// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): a demo aperture
// mechanism; its apertures are named by their diameter in micrometres.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Rendario.Applications.Common.Omp.Interface
{
    public class ApertureMechanism : IApertureMechanism
    {
        private readonly InstrumentColumn column;
        private ApertureMechanismState state = ApertureMechanismState.Retracted;

        public ApertureMechanism(InstrumentColumn column, ApertureMechanismId id, params int[] diametersInMicrometres)
        {
            this.column = column;
            Id = id;
            Apertures = diametersInMicrometres.Select(d => new Aperture(d.ToString(CultureInfo.InvariantCulture))).ToArray();
        }

        public event EventHandler SelectedApertureChanged;

        public event EventHandler<ApertureMechanismStateChangedEventArgs> ApertureMechanismStateChanged
        {
            add => column.ApertureMechanismStateChanged += value;
            remove => column.ApertureMechanismStateChanged -= value;
        }

        public ApertureMechanismId Id { get; }
        public IEnumerable<Aperture> Apertures { get; }
        public Aperture SelectedAperture { get; private set; }

        public ApertureMechanismState State
        {
            get => state;
            set
            {
                state = value;
                column.OnApertureMechanismStateChanged(this);
            }
        }

        public void Insert(string apertureName)
        {
            var aperture = Apertures.FirstOrDefault(a => a.Name == apertureName)
                ?? throw new ArgumentException($"The {Id} mechanism has no aperture {apertureName}.", nameof(apertureName));
            Select(aperture, ApertureMechanismState.Inserted);
        }

        public void Retract() => Select(null, ApertureMechanismState.Retracted);

        private void Select(Aperture aperture, ApertureMechanismState newState)
        {
            var changed = aperture != SelectedAperture;
            SelectedAperture = aperture;
            State = newState;
            if (changed)
            {
                SelectedApertureChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
