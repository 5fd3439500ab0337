using Fei.Applications.Common.Tasks;
using Fei.Imaging;
using Fei.Types;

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
