// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's MarkerControl: a blue marker at a point of the shown
// image (image pixels) that the operator drags with the mouse to another point.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Applications.SciencesAppsShared.InfrastructureWpf.Controls.ImageDisplayControls;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Controls
{
    public class MarkerControl : FrameworkElement
    {
        public static readonly DependencyProperty PanZoomDataProperty = DependencyProperty.Register(nameof(PanZoomData),
            typeof(PanZoomData), typeof(MarkerControl), new PropertyMetadata(null, OnPanZoomDataChanged));

        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(nameof(Position), typeof(Point?),
            typeof(MarkerControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

        private static readonly Pen Pen = new Pen(Brushes.Blue, 2);

        public PanZoomData PanZoomData
        {
            get => (PanZoomData)GetValue(PanZoomDataProperty);
            set => SetValue(PanZoomDataProperty, value);
        }

        public Point? Position
        {
            get => (Point?)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (PanZoomData != null && Position.HasValue)
            {
                var centre = PanZoomData.ToScreen(Position.Value);
                drawingContext.DrawEllipse(Brushes.Transparent, Pen, centre, 10, 10);
                drawingContext.DrawLine(Pen, centre - new Vector(5, 0), centre + new Vector(5, 0));
                drawingContext.DrawLine(Pen, centre - new Vector(0, 5), centre + new Vector(0, 5));
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            e.Handled = CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsMouseCaptured && PanZoomData != null)
            {
                Position = PanZoomData.ToImage(e.GetPosition(this));
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ReleaseMouseCapture();
        }

        private static void OnPanZoomDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var marker = (MarkerControl)d;
            if (e.OldValue is PanZoomData oldData)
            {
                oldData.Changed -= marker.OnPanZoomChanged;
            }

            if (e.NewValue is PanZoomData newData)
            {
                newData.Changed += marker.OnPanZoomChanged;
            }

            marker.InvalidateVisual();
        }

        private void OnPanZoomChanged(object sender, EventArgs e) => InvalidateVisual();
    }
}
