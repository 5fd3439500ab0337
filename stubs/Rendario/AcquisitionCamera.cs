// Stand-in for Rendario.SharedObjects (the maker's microscope data objects): the camera named in acquisition settings.
namespace Rendario.SharedObjects
{
    public class AcquisitionCamera
    {
        public string Name { get; set; }
    }
}
