// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's image display controls: where the shown image lies
// on the screen (scale and offset), shared by the image display and the overlays drawn on it.
using System;
using System.Windows;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Controls.ImageDisplayControls
{
    public class PanZoomData
    {
        public event EventHandler Changed;

        public Size ImageSize { get; private set; } = Size.Empty;
        public double Scale { get; private set; } = 1;
        public Vector Offset { get; private set; }

        public Point ToScreen(Point pointOnImage) => new Point(pointOnImage.X * Scale, pointOnImage.Y * Scale) + Offset;

        public Point ToImage(Point pointOnScreen)
        {
            var p = pointOnScreen - Offset;
            return new Point(p.X / Scale, p.Y / Scale);
        }

        public void Set(Size imageSize, double scale, Vector offset)
        {
            ImageSize = imageSize;
            Scale = scale;
            Offset = offset;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
