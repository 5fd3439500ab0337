// Stand-in for Rendario.Applications.Common.CalibrationsAccess (the maker's calibration access): the basic calibration.
using System.Drawing;
using Rendario.SharedObjects;

namespace Rendario.Applications.Common.CalibrationsAccess
{
    public interface IBasicCalibration
    {
        /// <summary>Orientation of the stage tilt axis in the image, radians from the image x axis.</summary>
        double GetTiltAxisOrientation();

        /// <summary>The stage position of a pixel of an image.</summary>
        StagePosition GetStagePosition(MicroscopeImage image, PointF pixel);
    }
}
