// Stand-in for Rendario.SharedObjects (the maker's microscope data objects): the condenser 2 aperture.
namespace Rendario.SharedObjects
{
    public class C2Aperture
    {
        public double Diameter { get; set; }
    }
}
