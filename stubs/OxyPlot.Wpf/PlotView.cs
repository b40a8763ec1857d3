// Stand-in for the outside package OxyPlot.Wpf (not served here): the members this code calls. The drawing is
// handed on to the served OxyPlot.SkiaSharp (the model is rendered to an image at the control's size), and the
// mouse events to the controller, so that this control is the IPlotView that OxyPlot's commands work on.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using OxyPlot;
using OxyPlot.SkiaSharp;
using SkiaSharp;

namespace OxyPlot.Wpf
{
    /// <summary>A control that holds an OxyPlot model and its controller.</summary>
    public class PlotView : Control, IPlotView
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register(nameof(Model), typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null, (d, e) => ((PlotView)d).OnModelChanged((PlotModel)e.OldValue, (PlotModel)e.NewValue)));

        private readonly PlotController _defaultController = new PlotController();
        private PlotModel _actualModel;
        private BitmapSource _image;
        private Rect? _zoomRectangle;
        private TrackerHitResult _tracker;

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        /// <summary>The model shown, kept outside the dependency property so that a worker thread can invalidate it.</summary>
        public PlotModel ActualModel => _actualModel;

        public IPlotController ActualController => _defaultController;

        Model IView.ActualModel => ActualModel;

        IController IView.ActualController => ActualController;

        public OxyRect ClientArea => new OxyRect(0, 0, ActualWidth, ActualHeight);

        /// <summary>Sets every axis of the model back to its initial range.</summary>
        public void ResetAllAxes()
        {
            ActualModel?.ResetAllAxes();
            InvalidatePlot(false);
        }

        /// <summary>Updates the model (its data too when <paramref name="updateData"/>) and redraws the control.</summary>
        public void InvalidatePlot(bool updateData = true)
        {
            var model = ActualModel;
            if (model != null)
                lock (model.SyncRoot)
                    ((IPlotModel)model).Update(updateData);
            _image = null;
            // Models are also rendered by view models on worker threads; the control redraws on its own thread.
            if (Dispatcher.CheckAccess())
                InvalidateVisual();
            else
                Dispatcher.InvokeAsync(InvalidateVisual);
        }

        /// <summary>
        /// A model is attached to one view at a time, the one its own InvalidatePlot redraws. A model still attached to
        /// another view (a screen chart's model set on a printed page) is taken over by this one.
        /// </summary>
        private void OnModelChanged(PlotModel oldModel, PlotModel newModel)
        {
            if (oldModel?.PlotView == this)
                ((IPlotModel)oldModel).AttachPlotView(null);
            ((IPlotModel)newModel)?.AttachPlotView(null);
            ((IPlotModel)newModel)?.AttachPlotView(this);
            _actualModel = newModel;
            InvalidatePlot(true);
        }

        /// <summary>
        /// Draws the model rendered by SkiaSharp at the control's size (in device pixels), then the zoom rectangle and
        /// the tracker text. The image is rendered again after InvalidatePlot or a change of size only.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            var bounds = new Rect(RenderSize);
            drawingContext.DrawRectangle(Background ?? Brushes.Transparent, null, bounds);
            var model = ActualModel;
            if (model == null || bounds.Width <= 0 || bounds.Height <= 0)
                return;

            var dpi = VisualTreeHelper.GetDpi(this);
            int width = (int)Math.Ceiling(bounds.Width * dpi.DpiScaleX), height = (int)Math.Ceiling(bounds.Height * dpi.DpiScaleY);
            if (_image == null || _image.PixelWidth != width || _image.PixelHeight != height)
            {
                using var bitmap = new SKBitmap(new SKImageInfo(width, height, SKColorType.Bgra8888, SKAlphaType.Premul));
                using (var canvas = new SKCanvas(bitmap))
                using (var context = new SkiaRenderContext { SkCanvas = canvas, DpiScale = (float)dpi.DpiScaleX })
                {
                    canvas.Clear(SKColors.Transparent);
                    lock (model.SyncRoot)
                        ((IPlotModel)model).Render(context, new OxyRect(0, 0, bounds.Width, bounds.Height));
                }
                _image = BitmapSource.Create(width, height, dpi.PixelsPerInchX, dpi.PixelsPerInchY, PixelFormats.Pbgra32, null,
                    bitmap.GetPixels(), bitmap.ByteCount, bitmap.RowBytes);
            }
            drawingContext.DrawImage(_image, bounds);

            if (_zoomRectangle is Rect zoom)
                drawingContext.DrawRectangle(new SolidColorBrush(Color.FromArgb(0x40, 0xFF, 0xFF, 0x00)), new Pen(Brushes.Black, 1), zoom);
            if (_tracker != null)
            {
                var text = new FormattedText(_tracker.Text ?? string.Empty, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    new Typeface("Segoe UI"), 12, Brushes.Black, dpi.PixelsPerDip);
                var origin = new Point(_tracker.Position.X + 8, _tracker.Position.Y - text.Height - 4);
                drawingContext.DrawRectangle(Brushes.LightYellow, new Pen(Brushes.Gray, 1), new Rect(origin, new Size(text.Width + 8, text.Height + 4)));
                drawingContext.DrawText(text, new Point(origin.X + 4, origin.Y + 2));
            }
        }

        public void ShowZoomRectangle(OxyRect rectangle)
        {
            _zoomRectangle = new Rect(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
            InvalidateVisual();
        }

        public void HideZoomRectangle()
        {
            _zoomRectangle = null;
            InvalidateVisual();
        }

        public void ShowTracker(TrackerHitResult trackerHitResult)
        {
            _tracker = trackerHitResult;
            InvalidateVisual();
        }

        public void HideTracker()
        {
            _tracker = null;
            InvalidateVisual();
        }

        public void SetCursorType(CursorType cursorType)
        {
            Cursor = cursorType switch
            {
                CursorType.Pan => Cursors.Hand,
                CursorType.ZoomRectangle => Cursors.SizeNWSE,
                CursorType.ZoomHorizontal => Cursors.SizeWE,
                CursorType.ZoomVertical => Cursors.SizeNS,
                _ => Cursors.Arrow,
            };
        }

        public void SetClipboardText(string text) => Clipboard.SetText(text);

        #region Mouse events, handed on to the controller

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Handled)
                return;
            Focus();
            CaptureMouse();
            // WPF numbers the buttons from Left = 0, OxyPlot from None = 0, Left = 1, in the same order.
            e.Handled = ActualController.HandleMouseDown(this, new OxyMouseDownEventArgs
            {
                ChangedButton = (OxyMouseButton)((int)e.ChangedButton + 1),
                ClickCount = e.ClickCount,
                Position = Position(e),
                ModifierKeys = Modifiers(),
            });
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!e.Handled)
                e.Handled = ActualController.HandleMouseMove(this, MouseArgs(e));
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Handled)
                return;
            ReleaseMouseCapture();
            e.Handled = ActualController.HandleMouseUp(this, MouseArgs(e));
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            if (!e.Handled)
                e.Handled = ActualController.HandleMouseEnter(this, MouseArgs(e));
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (!e.Handled)
                e.Handled = ActualController.HandleMouseLeave(this, MouseArgs(e));
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!e.Handled)
                e.Handled = ActualController.HandleMouseWheel(this, new OxyMouseWheelEventArgs { Delta = e.Delta, Position = Position(e), ModifierKeys = Modifiers() });
        }

        private OxyMouseEventArgs MouseArgs(MouseEventArgs e) => new OxyMouseEventArgs { Position = Position(e), ModifierKeys = Modifiers() };

        private ScreenPoint Position(MouseEventArgs e)
        {
            var point = e.GetPosition(this);
            return new ScreenPoint(point.X, point.Y);
        }

        private static OxyModifierKeys Modifiers()
        {
            var keys = Keyboard.Modifiers;
            return (keys.HasFlag(ModifierKeys.Control) ? OxyModifierKeys.Control : OxyModifierKeys.None)
                | (keys.HasFlag(ModifierKeys.Alt) ? OxyModifierKeys.Alt : OxyModifierKeys.None)
                | (keys.HasFlag(ModifierKeys.Shift) ? OxyModifierKeys.Shift : OxyModifierKeys.None);
        }

        #endregion
    }
}
