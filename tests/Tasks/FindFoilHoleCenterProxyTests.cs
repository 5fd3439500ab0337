/*
 * Tests the foil hole centre proxy, which runs on a MicroscopeImage and stores its result in the
 * image's custom data under a fixed key. Each proxy is built over a session whose sample gives the
 * grid type, hole size and spacing, plus a calibration with a tilt axis orientation and a status
 * service whose reports are collected as "kind: message". The tests cover a hole foreshortened by
 * stage tilt, a second attempt with the bright hole finder on hexagonal grids, and failures that
 * remove the earlier result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Applications.Epu.Datamodel;
using Applications.Epu.Tasks;
using Rendario.Applications.Common.CalibrationsAccess;
using Rendario.Applications.Common.Services;
using Rendario.SharedObjects;
using Rendario.Types;
using Xunit;
using static Tests.Tasks.FindBlobsInImageTaskTests;

namespace Tests.Tasks
{
    public class FindFoilHoleCenterProxyTests
    {
        /// <summary>
        /// Every test image starts with a placeholder string under this key, so a test can see it
        /// replaced or removed.
        /// </summary>
        private const string Key = "FindFoilHoleCenterResults";
        private readonly List<string> reports = new List<string>();

        /// <summary>A proxy for a session with holes of 2 µm, 4 µm apart, on the given grid: 20 and 40 px at 0.1 µm per pixel.</summary>
        private FindFoilHoleCenterProxy Proxy(GridType gridType, double holeSize = 2e-6, double tiltAxis = 0)
        {
            var status = new StatusUpdateService();
            status.Reported += (kind, message) => reports.Add($"{kind}: {message}");
            var sample = new Sample { GridType = gridType, FilterHolesSettings = new FilterHolesSettings { HoleSize = holeSize, HoleSpacing = 4e-6 } };
            return new FindFoilHoleCenterProxy(new EpuDataService { CurrentSession = new EpuSession { CurrentSample = sample } },
                new CalibrationService { TiltAxisOrientation = tiltAxis }, status);
        }

        /// <summary>
        /// The 128 px Discs image is set at 1e-7 m per pixel, and the stage tilt A is in radians.
        /// </summary>
        private static MicroscopeImage Image(double diameter, double squash, double tilt, params (double, double, int)[] holes) =>
            new MicroscopeImage(Discs(128, diameter, squash, holes), 1e-7, new StagePosition { A = tilt })
            {
                CustomData = new Dictionary<string, object> { [Key] = "earlier result" }
            };

        [Fact]
        public void Execute_FindsTheHoleForeshortenedAcrossTheCalibratedTiltAxis_AndReplacesTheEarlierResult()
        {
            // Stage tilted by 60 degrees about the image's y axis: holes 20 px tall, 10 px wide.
            var proxy = Proxy(GridType.SquareGrid, tiltAxis: Math.PI / 2);
            // Two holes 40 px apart, matching the 4 µm spacing; the one at (66, 60) lies nearest
            // the image centre.
            var image = Image(10, 2, Math.PI / 3, (66, 60, 3000), (26, 60, 3000));

            proxy.Execute(image);

            Assert.Equal(new PointF(66, 60), proxy.FoilHole.Center);
            // Width 20 and height 10, each within 1 px: the 20 px hole size, and half of it from
            // cos 60° = 0.5.
            Assert.Equal(20, proxy.FoilHole.Size.Width, 1.0);
            Assert.Equal(10, proxy.FoilHole.Size.Height, 1.0);
            // The stored result is the same object as FoilHole and replaces the placeholder
            // string.
            Assert.Same(proxy.FoilHole, image.CustomData[Key]);
            // A second run on an untilted image with a round 20 px hole.
            proxy.Execute(Image(20, 1, 0, (64, 64, 3000)));
            Assert.Equal(0, proxy.FoilHole.Rotation); // untilted: the tilt axis is not used
        }

        [Fact]
        public void Execute_OnAHexagonalGrid_TriesTheBrightHoleFinderWhenTheFirstFindsNothing()
        {
            // Holes of 30 px do not fit the expected 20 px.
            var hexagonal = Proxy(GridType.HexagonalGrid);
            var square = Proxy(GridType.SquareGrid);

            // The hexagonal proxy still finds the 30 px hole, through its second attempt.
            hexagonal.Execute(Image(30, 1, 0, (64, 64, 3000)));
            square.Execute(Image(20, 1, 0, (64, 64, 3000)));
            var nothingFound = Image(30, 1, 0, (64, 64, 3000));
            // A square grid makes no second attempt, so FoilHole becomes null and the placeholder
            // is removed.
            square.Execute(nothingFound);

            Assert.Equal(new PointF(64, 64), hexagonal.FoilHole.Center);
            Assert.Null(square.FoilHole);
            Assert.False(nothingFound.CustomData.ContainsKey(Key));
            // The list is shared by all proxies in this test, and only the hexagonal run reported
            // the retry.
            Assert.Equal(new[] { "Message: Foil hole center not found, performing second attempt" }, reports);
            // The bright hole finder rejects a hole too far from the centre: no result, not one at (0, 0).
            hexagonal.Execute(Image(30, 1, 0, (104, 64, 3000)));
            Assert.Null(hexagonal.FoilHole);
        }

        [Fact]
        public void Execute_ReportsAFailure_AndRemovesTheEarlierResultWhenNothingIsFound()
        {
            var image = Image(20, 1, 0, (64, 64, 3000));

            // A hole size of 0 makes the inner task reject its input; the proxy does not throw but
            // reports the error and removes the stored result.
            Proxy(GridType.SquareGrid, holeSize: 0).Execute(image);

            Assert.False(image.CustomData.ContainsKey(Key));
            Assert.Equal(new[] { "Error: Finding foil hole center failed: FindFoilHoleCenterTask needs an image and a positive HoleSize." }, reports);
        }
    }
}
