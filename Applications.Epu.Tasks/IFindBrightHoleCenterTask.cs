/*
 * Contract for a task that takes an image, hole size and spacing and exposes the found hole shape.
 */
using Rendario.Applications.Common.Tasks;
using Rendario.Imaging;
using Rendario.Types;

namespace Applications.EPU.Tasks
{
    public interface IFindBrightHoleCenterTask : ITask
    {
        RawImage Image { get; set; }
        double HoleSize { get; set; }
        double Spacing { get; set; }
        Shape2D FoilholeShape { get; }
    }
}
