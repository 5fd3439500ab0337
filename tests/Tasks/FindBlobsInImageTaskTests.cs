/*
 * Tests blob finding on synthetic images made by Discs, which draws flat discs of a chosen level
 * on a 1000 background. The tests check the blob centres found, how Spacing and Range thin blobs
 * down to positions set apart, that maxima in the below-mean background are dropped, and that a
 * very large hole is found. They also check the diagnostics written to a folder. Discs is internal
 * so the other hole-finding test classes reuse it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Applications.EPU.Tasks;
using Rendario.Applications.Common.Tasks;
using Rendario.Imaging;
using Xunit;

namespace Tests.Tasks
{
    public class FindBlobsInImageTaskTests
    {
        /// <summary>A square 16-bit image, background 1000, with holes (diameter across x, times squash across y) at their level.</summary>
        internal static RawImage Discs(int size, double diameter, double squash, params (double X, double Y, int Level)[] holes)
        {
            // Pixel index i maps to column i % size and row i / size, and the y offset is divided
            // by squash, so squash 2 doubles a hole's height. A pixel takes the highest level
            // among the holes covering it, and a pixel with none (max 0, also when there are no
            // holes) becomes 1000. Example, size 128 and a hole at (20, 20) of diameter 16: pixel
            // (27, 20) gives 49 <= 64 and takes the hole's level, while (29, 20) gives 81 and
            // stays 1000.
            var pixels = Enumerable.Range(0, size * size).Select(i => (ushort)holes.Select(h =>
                Math.Pow((i % size) - h.X, 2) + Math.Pow(((i / size) - h.Y) / squash, 2) <= diameter * diameter / 4 ? h.Level : 0)
                .DefaultIfEmpty().Max()).Select(v => v > 0 ? v : (ushort)1000).ToArray();
            // Width and height both equal size, with 16 bits per pixel in luminance encoding.
            return new RawImage(new Size(size, size), RawImage.Encoding.Luminance, 16, pixels);
        }

        /// <summary>
        /// Leaves diagnostics at their defaults, runs Execute, and returns the task so callers can
        /// read BlobList and Positions.
        /// </summary>
        private static FindBlobsInImageTask Run(RawImage image, double diameter, double? spacing, int? range = null)
        {
            var task = new FindBlobsInImageTask { Image = image, Diameter = diameter, Spacing = spacing, Range = range };
            task.Execute();
            return task;
        }

        [Fact]
        public void Execute_FindsABlobPerHole_KeepsPositionsSpacedApart_AndSavesDiagnostics()
        {
            // A fresh temp folder, deleted in the finally block even when an assertion fails.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var task = new FindBlobsInImageTask
            {
                Image = Discs(128, 16, 1, (20, 20, 3000), (69, 20, 3000), (20, 71, 3000)),
                Diameter = 16,
                Spacing = 48,
                DiagnosticDataSettings = new DiagnosticDataSettings { DiagnosticSaveStrategy = DiagnosticSaveStrategy.Always, DiagnosticDataDirectory = folder }
            };

            try
            {
                task.Execute();

                // Each of the three holes gives one blob, at its exact centre and in this order.
                Assert.Equal(new[] { new PointF(20, 20), new PointF(69, 20), new PointF(20, 71) }, task.BlobList);
                // Spacing 48 > 2.75 x 16: positions must be 48 cos 30 + 8 = 49.6 px apart, so the hole 49 px away goes, 51 px stays.
                Assert.Equal(new[] { new PointF(20, 20), new PointF(20, 71) }, task.Positions);
                // The task writes one run subfolder holding three raw images and
                // HolePositions.txt, which lists each kept position as "x ; y".
                var run = Directory.GetDirectories(folder).Single();
                Assert.Equal(3, Directory.GetFiles(run, "*.raw").Length);
                Assert.Equal(new[] { "20 ; 20", "20 ; 71" }, File.ReadAllLines(run + "\\HolePositions.txt"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Execute_TakesNoMaximaOutsideTheAboveMeanMask()
        {
            // The dark hole's ring of difference-of-Gaussian maxima lies in the below-mean background.
            Assert.Equal(new[] { new PointF(40, 40) }, Run(Discs(128, 16, 1, (40, 40, 3000), (84, 84, 200)), 16, null, 20).BlobList);
        }

        [Fact]
        public void Execute_DefaultRangeIsHalfTheSpacingBelowTwoDiameters_ElseOneAndAQuarterDiameter()
        {
            // Two holes 22 px apart, centre to centre; the brighter one is at (60, 38).
            var image = Discs(96, 16, 1, (38, 38, 2000), (60, 38, 5000));

            // With spacing 22, which is below two diameters (32), both holes stay; with spacing 40
            // or none, only the brighter hole is kept.
            Assert.Equal(2, Run(image, 16, 22).Positions.Count);
            Assert.Equal(new[] { new PointF(60, 38) }, Run(image, 16, 40).Positions);
            Assert.Equal(new[] { new PointF(60, 38) }, Run(image, 16, null).Positions);
        }

        [Fact]
        public void Execute_HolesWithAGaussianRadiusOf270PixelsGoThroughTheFourierTransform()
        {
            // A 1024 px image with one 800 px hole, expected back at its exact centre.
            var task = Run(Discs(1024, 800, 1, (450, 560, 3000)), 800, 2000);

            Assert.Equal(new[] { new PointF(450, 560) }, task.Positions);
        }
    }
}
