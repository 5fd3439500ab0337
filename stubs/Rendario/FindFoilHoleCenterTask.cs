// Stand-in for Rendario.Applications.Common.Tasks.FindFoilHoleCenterTask (the maker's foil hole finder), a small real
// finder: it takes the bright regions of the image (connected pixels above the image mean), measures the extent of each
// from its second moments along and across the tilt axis, and returns the region nearest the image centre whose extent
// fits HoleSize along the tilt axis and HoleSize * cos(TiltAngle) across it (within 25 %); null when none fits.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rendario.Imaging;

namespace Rendario.Applications.Common.Tasks
{
    public class FindFoilHoleCenterTask : ITask
    {
        private const double SizeTolerance = 0.25;

        public RawImage Image { get; set; }

        /// <summary>Expected hole diameter in pixels.</summary>
        public double HoleSize { get; set; }

        public double Spacing { get; set; }

        public double I0 { get; set; }

        /// <summary>Stage tilt in radians.</summary>
        public double TiltAngle { get; set; }

        /// <summary>Tilt axis in the image, radians from the image x axis.</summary>
        public double TiltAxisOrientation { get; set; }

        public FoilHoleNode FoilHole { get; private set; }

        public void Execute()
        {
            if (Image == null || HoleSize <= 0)
            {
                throw new ArgumentException("FindFoilHoleCenterTask needs an image and a positive HoleSize.");
            }

            FoilHole = null;
            int width = Image.Size.Width, height = Image.Size.Height;
            var values = RIPL.Read(Image);
            var mean = values.Average();
            var seen = new bool[values.Length];
            var bestDistance = double.MaxValue;
            for (var start = 0; start < values.Length; start++)
            {
                if (seen[start] || values[start] <= mean)
                {
                    continue;
                }

                double n = 0, sx = 0, sy = 0, sxx = 0, syy = 0, sxy = 0;
                var stack = new Stack<int>(new[] { start });
                seen[start] = true;
                while (stack.Count > 0)
                {
                    var p = stack.Pop();
                    double x = p % width, y = p / width;
                    n++;
                    sx += x;
                    sy += y;
                    sxx += x * x;
                    syy += y * y;
                    sxy += x * y;
                    foreach (var q in new[] { x > 0 ? p - 1 : -1, x < width - 1 ? p + 1 : -1, p - width, p + width })
                    {
                        if (q >= 0 && q < values.Length && !seen[q] && values[q] > mean)
                        {
                            seen[q] = true;
                            stack.Push(q);
                        }
                    }
                }

                var hole = Fit(n, sx, sy, sxx, syy, sxy);
                var distance = hole == null ? double.MaxValue : Math.Sqrt(Math.Pow(hole.Center.X - (width / 2.0), 2) + Math.Pow(hole.Center.Y - (height / 2.0), 2));
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    FoilHole = hole;
                }
            }
        }

        /// <summary>The region as a hole when its extent (4 standard deviations, the diameter of a uniform disc) fits.</summary>
        private FoilHoleNode Fit(double n, double sx, double sy, double sxx, double syy, double sxy)
        {
            double cx = sx / n, cy = sy / n;
            double vxx = (sxx / n) - (cx * cx), vyy = (syy / n) - (cy * cy), vxy = (sxy / n) - (cx * cy);
            double cos = Math.Cos(TiltAxisOrientation), sin = Math.Sin(TiltAxisOrientation);
            var along = 4 * Math.Sqrt((vxx * cos * cos) + (2 * vxy * cos * sin) + (vyy * sin * sin));
            var across = 4 * Math.Sqrt((vxx * sin * sin) - (2 * vxy * cos * sin) + (vyy * cos * cos));
            var deviation = Math.Max(Math.Abs((along / HoleSize) - 1), Math.Abs((across / (HoleSize * Math.Cos(TiltAngle))) - 1));
            return deviation > SizeTolerance
                ? null
                : new FoilHoleNode
                {
                    Center = new PointF((float)cx, (float)cy),
                    Size = new PointF((float)along, (float)across),
                    Rotation = TiltAxisOrientation,
                    Quality = 1 - deviation
                };
        }
    }
}
