// Stand-in for Rendario.SharedObjects (the maker's microscope data objects): an image taken by the microscope,
// with its pixel size and the stage position it was taken at.
using System;
using System.Collections.Generic;
using System.Drawing;
using Rendario.Imaging;

namespace Rendario.SharedObjects
{
    public class MicroscopeImage : IDisposable
    {
        public MicroscopeImage(RawImage rawImage, double pixelSize, StagePosition stagePosition)
        {
            RawImage = rawImage;
            SpatialScale = new SpatialScale(new PhysicalPoint(pixelSize, pixelSize));
            MicroscopeData = new MicroscopeData { Stage = new Stage { Position = stagePosition } };
        }

        public RawImage RawImage { get; }
        public SpatialScale? SpatialScale { get; set; }
        public MicroscopeData MicroscopeData { get; }
        public Dictionary<string, object> CustomData { get; set; } = new Dictionary<string, object>();
        public Size Size => RawImage.Size;

        public void Dispose() => RawImage.Dispose();
    }

    public struct SpatialScale
    {
        public SpatialScale(PhysicalPoint pixelSize)
        {
            PixelSize = pixelSize;
        }

        public PhysicalPoint PixelSize { get; }
    }

    public class MicroscopeData
    {
        public Stage Stage { get; set; }
    }

    public class Stage
    {
        public StagePosition Position { get; set; }
    }
}
