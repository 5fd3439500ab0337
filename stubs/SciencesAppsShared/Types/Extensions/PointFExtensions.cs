// Stand-in for Applications.SciencesAppsShared.Types.Extensions (the maker's shared type extensions): point geometry.
using System;
using System.Drawing;

namespace Applications.SciencesAppsShared.Types.Extensions
{
    public static class PointFExtensions
    {
        public static double EuclideanDistance(this PointF point, PointF other) =>
            Math.Sqrt(((point.X - other.X) * (point.X - other.X)) + ((point.Y - other.Y) * (point.Y - other.Y)));
    }
}
