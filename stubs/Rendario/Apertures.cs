// Stand-in for Rendario.SharedObjects (the maker's microscope data objects): the apertures of the optics.
namespace Rendario.SharedObjects
{
    public class Apertures
    {
        public C2Aperture C2Aperture { get; set; }
    }
}
