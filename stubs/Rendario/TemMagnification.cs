// Stand-in for Rendario.SharedObjects (the maker's microscope data objects): the magnification of the optics.
namespace Rendario.SharedObjects
{
    public class TemMagnification
    {
        public double NominalMagnification { get; set; }
    }
}
