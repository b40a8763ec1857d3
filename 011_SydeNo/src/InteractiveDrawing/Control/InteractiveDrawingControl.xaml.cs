/*
 * Renders the drawing objects supplied by an IDrawingService onto DrawingCutCanvas. Setting
 * DrawingService or calling Draw stores the service and runs Update, which also runs on every
 * resize. Update sends the current size of ContainingBorder to the service, fetches its drawing
 * objects, appends the optional scale object, and rebuilds the canvas children from their shapes
 * and texts. Relay commands, created lazily, zoom to the border's area, toggle non-essential text
 * and export the bordered area as a bitmap. The image-source and canvas-size dependency properties
 * only hold values in this code.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using SydeNo.InteractiveDrawing.Utils;

namespace SydeNo.InteractiveDrawing.Control
{
    public partial class InteractiveDrawingControl
    {
        /// <summary>
        /// Binds two-way by default, and its change callback passes the new value to Draw, so
        /// assigning a service redraws at once. A null value makes Update return early and leaves
        /// the canvas as it was.
        /// </summary>
        public static readonly DependencyProperty DrawingServiceProperty =
            DependencyProperty.Register("DrawingService", typeof(IDrawingService), typeof(InteractiveDrawingControl),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDrawingServiceChanged));

        public static readonly DependencyProperty ShowLegendButtonProperty = DependencyProperty.Register(
            "ShowLegendButton", typeof(bool), typeof(InteractiveDrawingControl), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowTextSourceProperty =
            DependencyProperty.Register("ShowTextSource", typeof(ImageSource), typeof(InteractiveDrawingControl));

        public static readonly DependencyProperty AdjustImageSourceProperty =
            DependencyProperty.Register("AdjustImageSource", typeof(ImageSource), typeof(InteractiveDrawingControl));

        public static readonly DependencyProperty ExportBitmapSourceProperty =
            DependencyProperty.Register("ExportBitmapSource", typeof(ImageSource),
                typeof(InteractiveDrawingControl));

        public static readonly DependencyProperty CanvasWidthProperty =
            DependencyProperty.Register("CanvasWidth", typeof(double), typeof(InteractiveDrawingControl),
                new PropertyMetadata(0.0));

        public static readonly DependencyProperty CanvasHeightProperty =
            DependencyProperty.Register("CanvasHeight", typeof(double), typeof(InteractiveDrawingControl),
                new PropertyMetadata(0.0));

        /// <summary>
        /// Service last passed to Draw; Update reads this field rather than the dependency
        /// property.
        /// </summary>
        private IDrawingService? _drawingService;
        private ICommand? _adjustImageCommand;
        private ICommand? _showTextCommand;
        private ICommand? _exportBitmapCommand;
        /// <summary>
        /// When false, Update draws only texts flagged AlwaysShowOnDrawing; ShowText flips it.
        /// </summary>
        private bool _showText = true;

        public InteractiveDrawingControl()
        {
            InitializeComponent();
        }

        public void Draw(IDrawingService drawingService)
        {
            _drawingService = drawingService;
            Update();
        }

        private void Update()
        {
            // Vertical shift in pixels applied to every shape and text; it becomes 10 only when
            // the service provides a scale object.
            var offsetY = 0;

            if (_drawingService == null)
            {
                return;
            }

            // Sent before GetDrawingObjects so the service has the current border size when it
            // produces the objects.
            _drawingService.SetCanvasSize(ContainingBorder.ActualWidth, ContainingBorder.ActualHeight);


            // Copied to a list so the scale object can be appended without altering the service's
            // sequence.
            var drawingObjects = _drawingService.GetDrawingObjects().ToList();

            // Cleared before adding because a WPF element can have only one parent; adding shapes
            // that are still on the canvas would throw.
            DrawingCutCanvas.Children.Clear();
            if (_drawingService.ScaleDrawingObject != null)
            {
                drawingObjects.Add(_drawingService.ScaleDrawingObject);
                offsetY = 10;
            }

            foreach (var drawingObject in drawingObjects)
            {
                if (drawingObject.Shapes != null)
                {
                    foreach (var reactivePath in drawingObject.Shapes)
                    {
                        // Shapes are placed at their drawing object's origin, while the texts
                        // below use their own X and Y; both get offsetY.
                        Canvas.SetLeft(reactivePath.Shape, drawingObject.X);
                        Canvas.SetTop(reactivePath.Shape, drawingObject.Y + offsetY);
                        DrawingCutCanvas.Children.Add(reactivePath.Shape);
                    }
                }

                if (drawingObject.Texts != null)
                {
                    foreach (var tb in drawingObject.Texts)
                    {
                        // With text hidden, labels that set AlwaysShowOnDrawing, such as those
                        // made by ScaleDrawingObject, still appear.
                        if (_showText || tb.AlwaysShowOnDrawing)
                        {
                            Canvas.SetLeft(tb, tb.X);
                            Canvas.SetTop(tb, tb.Y + offsetY);
                            DrawingCutCanvas.Children.Add(tb);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Redraws on resize so the service receives the new size and the objects are rebuilt for
        /// it.
        /// </summary>
        private void DrawingCutUc_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Update();
        }

        private static void OnDrawingServiceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((InteractiveDrawingControl) d).Draw((IDrawingService) e.NewValue);
        }
        public IDrawingService DrawingService
        {
            get => (IDrawingService)GetValue(DrawingServiceProperty);
            set => SetValue(DrawingServiceProperty, value);
        }

        public ICommand AdjustImageCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                _adjustImageCommand ??= new RelayCommand(() =>
                {
                    AdjustImage();
                });

                return _adjustImageCommand;
            }
        }

        public ICommand ShowTextCommand
        {
            get
            {
                _showTextCommand ??= new RelayCommand(() =>
                {
                    ShowText();
                });

                return _showTextCommand;
            }
        }

        public ICommand ExportBitmapCommand
        {
            get
            {
                _exportBitmapCommand ??= new RelayCommand(() =>
                {
                    SydeNo.Utils.ExportBitmap(ContainingBorder);
                });

                return _exportBitmapCommand;
            }
        }

        private void AdjustImage()
        {
            // Zooms ZommAndPan to a rectangle that starts at (0, 0) and has the actual size of
            // ContainingBorder.
            ZommAndPan.ZoomTo(new Rect(0, 0, ContainingBorder.ActualWidth, ContainingBorder.ActualHeight));
        }

        protected void ShowText()
        {
            // A redraw is needed because text visibility is only checked inside Update.
            _showText = !_showText;
            Update();
        }
        
        public  bool ShowLegendButton
        {
            get => (bool)GetValue(ShowLegendButtonProperty);
            set => SetValue(ShowLegendButtonProperty, value);
        }

        public ImageSource? ShowTextSource
        {
            get => (ImageSource)GetValue(ShowTextSourceProperty);
            set => SetValue(ShowTextSourceProperty, value);
        }

        public ImageSource? AdjustImageSource
        {
            get => (ImageSource)GetValue(AdjustImageSourceProperty);
            set => SetValue(AdjustImageSourceProperty, value);
        }

        public ImageSource? ExportBitmapSource
        {
            get => (ImageSource)GetValue(ExportBitmapSourceProperty);
            set => SetValue(ExportBitmapSourceProperty, value);
        }

        public double CanvasWidth
        {
            get => (double)GetValue(CanvasWidthProperty);
            set => SetValue(CanvasWidthProperty, value);
        }

        public double CanvasHeight
        {
            get => (double)GetValue(CanvasHeightProperty);
            set => SetValue(CanvasHeightProperty, value);
        }
    }
}
