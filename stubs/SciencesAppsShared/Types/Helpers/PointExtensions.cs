// Stand-in for the SciencesAppsShared type helpers: converts a WPF point to a System.Drawing point.
using System.Drawing;

namespace Applications.SciencesAppsShared.Types.Helpers
{
    public static class PointExtensions
    {
        public static PointF ToPointF(this System.Windows.Point point) => new PointF((float)point.X, (float)point.Y);
    }
}
