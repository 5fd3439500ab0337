// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): an aperture of a mechanism.
namespace Rendario.Applications.Common.Omp.Interface
{
    public class Aperture
    {
        public Aperture(string name, double diameter)
        {
            Name = name;
            Diameter = diameter;
        }

        public string Name { get; }

        /// <summary>Diameter in metres.</summary>
        public double Diameter { get; }
    }
}
