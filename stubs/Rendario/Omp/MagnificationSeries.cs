// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): magnification series
// of the projection system.
namespace Rendario.Applications.Common.Omp.Interface
{
    public enum MagnificationSeries
    {
        Mag1,
        Mag2
    }
}
