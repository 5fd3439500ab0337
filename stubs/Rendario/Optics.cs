// Stand-in for Rendario.SharedObjects (the maker's microscope data objects): the optics settings of the microscope column.
namespace Rendario.SharedObjects
{
    public class Optics
    {
        public Optics()
        {
        }

        public Optics(Optics other)
        {
            SpotIndex = other.SpotIndex;
            ProbeMode = other.ProbeMode;
            Intensity = other.Intensity;
            TemMagnification = other.TemMagnification == null ? null : new TemMagnification { NominalMagnification = other.TemMagnification.NominalMagnification };
            Apertures = other.Apertures == null ? null : new Apertures { C2Aperture = other.Apertures.C2Aperture == null ? null : new C2Aperture { Diameter = other.Apertures.C2Aperture.Diameter } };
        }

        public int SpotIndex { get; set; }
        public ProbeMode ProbeMode { get; set; }
        public double Intensity { get; set; }
        public TemMagnification TemMagnification { get; set; } = new TemMagnification();
        public Apertures Apertures { get; set; }
    }
}
