// Stand-in for Rendario.Applications.Common.CalibrationsAccess (the maker's calibration access): the basic calibration.
namespace Rendario.Applications.Common.CalibrationsAccess
{
    public interface IBasicCalibration
    {
        /// <summary>Orientation of the stage tilt axis in the image, radians from the image x axis.</summary>
        double GetTiltAxisOrientation();
    }
}
