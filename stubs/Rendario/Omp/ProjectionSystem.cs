// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): the projection
// system of the demo microscope.
namespace Rendario.Applications.Common.Omp.Interface
{
    public class ProjectionSystem
    {
        public MagnificationSeries MagnificationSeries { get; set; } = MagnificationSeries.Mag1;
    }
}
