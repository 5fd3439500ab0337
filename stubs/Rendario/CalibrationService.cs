// Stand-in for Rendario.Applications.Common.CalibrationsAccess (the maker's calibration access): holds the calibration
// values of the demo microscope and answers from them.
namespace Rendario.Applications.Common.CalibrationsAccess
{
    public class CalibrationService : ICalibrationService, IBasicCalibration
    {
        /// <summary>The demo microscope's tilt axis orientation, radians from the image x axis.</summary>
        public double TiltAxisOrientation { get; set; } = 0.0873;

        public IBasicCalibration BasicCalibration => this;

        public double GetTiltAxisOrientation() => TiltAxisOrientation;
    }
}
