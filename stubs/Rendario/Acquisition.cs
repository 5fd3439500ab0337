// Stand-in for Rendario.SharedObjects (the maker's microscope data objects): the image acquisition settings.
namespace Rendario.SharedObjects
{
    public class Acquisition
    {
        public AcquisitionCamera Camera { get; set; } = new AcquisitionCamera();
    }
}
