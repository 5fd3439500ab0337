// Stand-in for Rendario.SharedObjects (the maker's microscope data objects): the camera an acquisition uses.
namespace Rendario.SharedObjects
{
    public class Camera
    {
        public string Name { get; set; }
    }
}
