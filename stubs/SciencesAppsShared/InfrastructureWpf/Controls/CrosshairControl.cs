// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's CrosshairControl: draws a crosshair through the
// centre of the shown image, following the image display's pan and zoom.
using System;
using System.Windows;
using System.Windows.Media;
using Applications.SciencesAppsShared.InfrastructureWpf.Controls.ImageDisplayControls;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Controls
{
    public class CrosshairControl : FrameworkElement
    {
        private static readonly Pen Pen = new Pen(Brushes.Yellow, 1);
        private PanZoomData panZoomData;

        public PanZoomData PanZoomData
        {
            get => panZoomData;
            set
            {
                if (panZoomData != null)
                {
                    panZoomData.Changed -= OnPanZoomChanged;
                }

                panZoomData = value;
                if (panZoomData != null)
                {
                    panZoomData.Changed += OnPanZoomChanged;
                }

                InvalidateVisual();
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (panZoomData == null || panZoomData.ImageSize.IsEmpty)
            {
                return;
            }

            var centre = panZoomData.ToScreen(new Point(panZoomData.ImageSize.Width / 2, panZoomData.ImageSize.Height / 2));
            drawingContext.DrawLine(Pen, new Point(0, centre.Y), new Point(RenderSize.Width, centre.Y));
            drawingContext.DrawLine(Pen, new Point(centre.X, 0), new Point(centre.X, RenderSize.Height));
        }

        private void OnPanZoomChanged(object sender, EventArgs e) => InvalidateVisual();
    }
}
