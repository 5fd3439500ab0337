// Stand-in for Rendario.Applications.Common.CalibrationsAccess (the maker's calibration access): holds the calibration
// values of the demo microscope and answers from them.
using System.Drawing;
using Rendario.SharedObjects;

namespace Rendario.Applications.Common.CalibrationsAccess
{
    public class CalibrationService : ICalibrationService, IBasicCalibration
    {
        /// <summary>The demo microscope's tilt axis orientation, radians from the image x axis.</summary>
        public double TiltAxisOrientation { get; set; } = 0.0873;

        public IBasicCalibration BasicCalibration => this;

        public double GetTiltAxisOrientation() => TiltAxisOrientation;

        /// <summary>The image's stage position moved by the pixel's offset from the image centre times the pixel size.</summary>
        public StagePosition GetStagePosition(MicroscopeImage image, PointF pixel)
        {
            var position = image.MicroscopeData.Stage.Position;
            var pixelSize = image.SpatialScale.Value.PixelSize;
            position.X += (pixel.X - image.Size.Width / 2.0) * pixelSize.X;
            position.Y += (pixel.Y - image.Size.Height / 2.0) * pixelSize.Y;
            return position;
        }
    }
}
