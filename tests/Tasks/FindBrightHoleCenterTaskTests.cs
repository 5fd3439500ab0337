/*
 * Tests the bright-hole centre finder on Discs images. It should pick the hole nearest the image
 * centre and report that hole's shape, and it should reject a hole farther from the centre than
 * the spacing allows. It should also reject bad inputs, and on failure it should write debug files
 * to the default diagnostic folder before rethrowing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Applications.EPU.Tasks;
using Rendario.Applications.Common.Tasks;
using Rendario.Imaging;
using Xunit;
using static Tests.Tasks.FindBlobsInImageTaskTests;

namespace Tests.Tasks
{
    public class FindBrightHoleCenterTaskTests
    {
        /// <summary>
        /// Sets only image, hole size and spacing, runs Execute, and returns the task for its
        /// results.
        /// </summary>
        private static FindBrightHoleCenterTask Run(RawImage image, double holeSize, double spacing)
        {
            var task = new FindBrightHoleCenterTask { Image = image, HoleSize = holeSize, Spacing = spacing };
            task.Execute();
            return task;
        }

        [Fact]
        public void Execute_GivesTheHoleClosestToTheImageCentre()
        {
            // A 3 by 3 grid of holes 32 px apart, one of them at the centre (64, 64) of the 128 px
            // image.
            var holes = from x in new[] { 32, 64, 96 } from y in new[] { 32, 64, 96 } select (x + 0.0, y + 0.0, 3000);

            var task = Run(Discs(128, 16, 1, holes.ToArray()), 16, 32);

            Assert.Equal(new PointF(64, 64), task.FoilHole);
            // The shape is centred on the found hole and sized by the 16 px HoleSize.
            Assert.Equal(new PointF(64, 64), task.FoilholeShape.Center);
            Assert.Equal(new SizeF(16, 16), task.FoilholeShape.Size);
        }

        [Fact]
        public void Execute_WithASpacing_RejectsAHoleFartherFromTheCentreThanTheSpacingAllows()
        {
            var image = Discs(128, 16, 1, (104, 64, 3000));

            // With spacing 0, the hole 40 px right of the centre is still returned; with spacing
            // 40 it is rejected and FoilHole stays PointF.Empty.
            Assert.Equal(new PointF(104, 64), Run(image, 16, 0).FoilHole);
            Assert.Equal(PointF.Empty, Run(image, 16, 40).FoilHole);
        }

        [Fact]
        public void Execute_ChecksItsInputs()
        {
            var image = Discs(32, 8, 1);

            // A null image, a zero hole size and a negative spacing each throw ArgumentException,
            // while spacing 0 is accepted.
            Assert.Throws<ArgumentException>(() => Run(null, 8, 0));
            Assert.Throws<ArgumentException>(() => Run(image, 0, 0));
            Assert.Throws<ArgumentException>(() => Run(image, 8, -1));
        }

        [Fact]
        public void Execute_SavesTheImageForDebuggingAndRethrowsAFailure()
        {
            // One second back, so files this test writes pass the last-write-time filter below.
            var start = DateTime.Now.AddSeconds(-1);
            // 8 bits fail: the 16-bit read access of the (8-bit) mask throws.
            var eightBit = new RawImage(new Size(64, 64), RawImage.Encoding.Luminance, 8);

            // The caller gets the original exception type.
            Assert.Throws<InvalidCastException>(() => Run(eightBit, 16, 0));

            // Only Debug_ files in the default diagnostic directory written since start are taken,
            // so older debug files are left alone.
            var found = Directory.GetFiles(new DiagnosticDataSettings().DiagnosticDataDirectory, "Debug_*")
                .Where(f => File.GetLastWriteTime(f) >= start).ToArray();
            try
            {
                // One of the text files must record the hole size as " HoleSize : 16 " and name
                // the exception type.
                Assert.Contains(found.Where(f => f.EndsWith(".txt")).Select(File.ReadAllText), text => text.Contains(" HoleSize : 16 ") && text.Contains(nameof(InvalidCastException)));
            }
            finally
            {
                // Deletes every matching file, not just the text ones, even when the assertion
                // failed.
                Array.ForEach(found, File.Delete);
            }
        }
    }
}
