// Stand-in for Rendario.SharedObjects (the maker's microscope data objects): the acquisition settings of an image.
namespace Rendario.SharedObjects
{
    public class Acquisition
    {
        public AcquisitionCamera Camera { get; set; } = new AcquisitionCamera();
    }
}
