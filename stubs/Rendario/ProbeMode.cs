// Stand-in for Rendario.SharedObjects (the maker's microscope data objects): the illumination's probe mode.
namespace Rendario.SharedObjects
{
    public enum ProbeMode
    {
        Microprobe,
        Nanoprobe
    }
}
