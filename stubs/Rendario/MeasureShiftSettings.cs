// Stand-in for Rendario.Applications.Common.Tasks (the maker's microscope tasks): the settings for measuring an image shift.
namespace Rendario.Applications.Common.Tasks
{
    public class MeasureShiftSettings
    {
    }
}
