// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): the demo
// microscope's column. Partial: further column parts (aperture mechanisms) are added as members.
namespace Rendario.Applications.Common.Omp.Interface
{
    public partial class InstrumentColumn
    {
        public ColumnOptics Optics { get; } = new ColumnOptics();
    }
}
