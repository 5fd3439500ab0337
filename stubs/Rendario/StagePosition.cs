// Stand-in for Rendario.SharedObjects (the maker's microscope data objects): a stage position in metres and radians.
namespace Rendario.SharedObjects
{
    public struct StagePosition
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double A { get; set; }
        public double B { get; set; }
    }

    public struct PhysicalPoint
    {
        public PhysicalPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }
}
