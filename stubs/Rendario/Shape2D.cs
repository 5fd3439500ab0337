// Stand-in for Rendario.Types (the maker's geometry types): a two-dimensional shape in pixels (centre, size,
// rotation, shear) with the quality of its fit.
using System.Drawing;

namespace Rendario.Types
{
    public class Shape2D
    {
        public Shape2D(PointF center, SizeF size, double rotation, double shear, double quality)
        {
            Center = center;
            Size = size;
            Rotation = rotation;
            Shear = shear;
            Quality = quality;
        }

        public PointF Center { get; }
        public SizeF Size { get; }
        public double Rotation { get; }
        public double Shear { get; }
        public double Quality { get; }
    }
}
