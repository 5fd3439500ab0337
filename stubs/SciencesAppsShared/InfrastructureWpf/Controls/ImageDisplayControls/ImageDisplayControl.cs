// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's ImageDisplayControl: shows a microscope image
// (grey levels stretched from its minimum to its maximum) fitted to the control and centred; remembers the image point
// where its context menu was opened.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Controls.ImageDisplayControls
{
    public class ImageDisplayControl : FrameworkElement
    {
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(nameof(Image),
            typeof(MicroscopeImage), typeof(ImageDisplayControl), new PropertyMetadata(null, (d, e) => ((ImageDisplayControl)d).OnImageChanged()));

        public static readonly DependencyProperty ContextMenuPositionOnImageProperty = DependencyProperty.Register(
            nameof(ContextMenuPositionOnImage), typeof(Point?), typeof(ImageDisplayControl));

        private BitmapSource bitmap;

        public MicroscopeImage Image
        {
            get => (MicroscopeImage)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public Point? ContextMenuPositionOnImage
        {
            get => (Point?)GetValue(ContextMenuPositionOnImageProperty);
            set => SetValue(ContextMenuPositionOnImageProperty, value);
        }

        public PanZoomData PanZoomData { get; } = new PanZoomData();

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            Fit();
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);
            ContextMenuPositionOnImage = bitmap == null ? (Point?)null : PanZoomData.ToImage(new Point(e.CursorLeft, e.CursorTop));
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Black, null, new Rect(RenderSize));
            if (bitmap != null)
            {
                var size = PanZoomData.ImageSize;
                drawingContext.DrawImage(bitmap, new Rect(PanZoomData.ToScreen(new Point()),
                    PanZoomData.ToScreen(new Point(size.Width, size.Height))));
            }
        }

        private void OnImageChanged()
        {
            var raw = Image?.RawImage;
            bitmap = null;
            if (raw?.Pixels != null)
            {
                var values = raw.Pixels.Cast<object>().Select(Convert.ToDouble).ToArray();
                double min = values.Min(), range = Math.Max(values.Max() - min, double.Epsilon);
                var grey = values.Select(v => (byte)(255 * (v - min) / range)).ToArray();
                bitmap = BitmapSource.Create(raw.Size.Width, raw.Size.Height, 96, 96, PixelFormats.Gray8, null, grey, raw.Size.Width);
            }

            Fit();
        }

        /// <summary>Scales the image to fit the control and centres it.</summary>
        private void Fit()
        {
            var size = bitmap == null ? Size.Empty : new Size(bitmap.PixelWidth, bitmap.PixelHeight);
            if (size.IsEmpty || RenderSize.Width == 0 || RenderSize.Height == 0)
            {
                PanZoomData.Set(size, 1, new Vector());
            }
            else
            {
                var fitScale = Math.Min(RenderSize.Width / size.Width, RenderSize.Height / size.Height);
                var centred = new Vector((RenderSize.Width - size.Width * fitScale) / 2, (RenderSize.Height - size.Height * fitScale) / 2);
                PanZoomData.Set(size, fitScale, centred);
            }

            InvalidateVisual();
        }
    }
}
