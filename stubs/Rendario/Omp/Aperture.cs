// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): an aperture of a mechanism.
namespace Rendario.Applications.Common.Omp.Interface
{
    public class Aperture
    {
        public Aperture(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
