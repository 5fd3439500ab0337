// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): the demo microscope.
// Partial: further parts of the microscope (stage, current optics, camera) are added as members, one type per file.
namespace Rendario.Applications.Common.Omp.Interface
{
    public partial class Instrument
    {
        /// <summary>The system type, e.g. "Tundra" or "L120C"; set by whoever sets up the demo microscope.</summary>
        public string SystemType { get; set; } = "Demo";

        public InstrumentColumn Column { get; } = new InstrumentColumn();
    }
}
