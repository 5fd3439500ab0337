// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): the lenses of the
// demo microscope's column.
namespace Rendario.Applications.Common.Omp.Interface
{
    public class ColumnOptics
    {
        public ProjectionSystem Projection { get; } = new ProjectionSystem();
    }
}
