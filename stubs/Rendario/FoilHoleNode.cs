// Stand-in for Rendario.Applications.Common.Tasks (the maker's task library): a foil hole found by
// FindFoilHoleCenterTask, in pixels: centre, size along (X) and across (Y) the rotation, rotation (radians), shear, quality.
using System.Drawing;

namespace Rendario.Applications.Common.Tasks
{
    public class FoilHoleNode
    {
        public PointF Center { get; set; }
        public PointF Size { get; set; }
        public double Rotation { get; set; }
        public double Shear { get; set; }
        public double Quality { get; set; }
    }
}
