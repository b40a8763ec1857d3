/*
 * Static helpers that turn on-screen content into FlowDocument print blocks. Tables are cut into
 * pages of 80 rows and 13 columns, interactive drawings are laid out and rasterised to a bitmap,
 * and OxyPlot graphs are sized, get a wrapped title and are redrawn. Each render method fills a
 * section template and then moves that section's blocks into the target document, so the order of
 * calls sets the printed order. Elements built outside any window are pushed through Measure,
 * Arrange and UpdateLayout by hand.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Wpf;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Scage.Printing.Sections;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.InteractiveDrawing.Control;
using SydeNo.Localisation;

namespace Scage.Printing
{
    public static class PrintUtils
    {

       

        /// <summary>
        /// Percentage done, rounded to the nearest integer: 1 of 3 items gives 33.33, so 33, and 2
        /// of 3 gives 67.
        /// </summary>
        public static int GetProgressValue(int itemsToPrint, int printedItems)
        {
            return (int)Math.Round(100.0 * printedItems / itemsToPrint);
        }

        /// <summary>
        /// Gives a detached element its natural size by hosting it in a throwaway Grid, measuring
        /// with unlimited space and arranging at the desired size. The Grid is then emptied so the
        /// element has no parent and can go into a document. The element must have no parent when
        /// passed in, or Grid.Children.Add throws.
        /// </summary>
        public static void PrepareSectionForPrint(FrameworkElement? section)
        {
            if (section == null) return;

            var tmpgrid = new Grid();
            tmpgrid.Children.Add(section);

            section.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            section.Arrange(new Rect(new Point(0, 0), section.DesiredSize));
            section.UpdateLayout();

            tmpgrid.Children.Clear();

        }

        /// <summary>
        /// Emits the table one TablePrintSection per page. Each page holds up to 80 rows and 13
        /// columns, and column 0 is repeated on every column page. colToRemove drops that many
        /// trailing columns. All column pages of a row page come before the next row page. A null
        /// view model, table or column list prints nothing, and an empty table still prints one
        /// page of headers.
        /// </summary>
        public static void RenderTablePages(FlowDocument flowToPrint, IGraphWithTableViewModel? resultsVm, int colToRemove = 0)
        {
            if (resultsVm?.TableResult?.Columns == null) return;
            var colCount = resultsVm.TableResult.Columns.Count - colToRemove;
            var table = resultsVm.TableResult;
            var blockSize = 13; // Max number of columns in one row
            // k is the index of the last column page. With 30 columns, k = floor(28 / 12) = 2, so
            // the pages hold columns 0–12, then 0 and 13–24, then 0 and 25–29. With no columns k
            // is -1, and nothing is emitted.
            var k = colCount == 1 ? 0 : (int)Math.Floor((colCount - 2) / (double)(blockSize - 1));
            var height = table.Rows.Count;
            // h is the index of the last row page. For example, 200 rows give h = 2, with pages
            // starting at rows 0, 80 and 160; 80 rows give h = 0, one page.
            int h = (int)Math.Floor(Math.Max(height - 1, 0) / (double)80);
            for (var g = 0; g <= h; g++)
            {
                for (var j = 0; j <= k; j++)
                {
                    // Columns on this page, column 0 included. Every page but the last takes 13,
                    // and the last takes the rest: with 30 columns and j = 2 that is 30 - 24 = 6.
                    var currentK = j < k ? Math.Min(blockSize, colCount) : colCount - j * (12);

                    var section = new TablePrintSection();
                    section.DocSection.DataContext = resultsVm;
                    var grid = new Grid { Margin = new Thickness(0) };

                    var currentTable = resultsVm.TableResult;


                    grid.RowDefinitions.Add(new RowDefinition());
                    grid.RowDefinitions.Add(new RowDefinition());
                    // Add column headers
                    for (int i = 0; i < currentK; i++)
                    {
                        // Position 0 is always table column 0, and each later position moves on by
                        // 12 per column page, so position 1 on page j = 1 is column 13.
                        var idx = i > 0 ? i + j * 12 : i;
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(55) });

                        var header = new TextBlock();
                        header.Text = resultsVm.TableResult.Columns[idx].ColumnName;
                        header.FontSize = 10;
                        header.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                        header.FontWeight = System.Windows.FontWeights.Bold;
                        header.TextAlignment = TextAlignment.Center;

                        header.Margin = new Thickness(0);

                        Grid.SetRow(header, 0);
                        Grid.SetColumn(header, i);

                        grid.Children.Add(header);
                    }
                    for (int i = 0; i < 80; i++)
                    {
                        // Grid row 0 holds the headers, so data row i goes to grid row i + 1. idy
                        // is the row's index in the whole table, and the loop stops early on the
                        // last, shorter page.
                        var idy = i + (g * 80);
                        if (idy >= table.Rows.Count) break;
                        grid.RowDefinitions.Add(new RowDefinition());
                        var row = currentTable.Rows[idy];
                        for (int w = 0; w < currentK; w++)
                        {
                            var idx = w > 0 ? w + j * 12 : w;
                            var cell = new TextBlock();
                            cell.Text = row[idx].ToString();
                            cell.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                            cell.FontSize = 10;
                            cell.TextAlignment = TextAlignment.Right;
                            cell.Margin = new Thickness(0, 0, 20, 0);

                            Grid.SetRow(cell, i + 1);
                            Grid.SetColumn(cell, w);

                            grid.Children.Add(cell);
                        }
                    }
                    section.InnerStack.Children.Add(grid);
                    flowToPrint.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                }
            }
        }

        /// <summary>
        /// Sets the document background to the localized "EvaluationVersion" text in 48-point Segoe
        /// UI, turned into a geometry, rotated 15 degrees anticlockwise about its origin and
        /// painted light gray. pixelPerDip scales the glyphs for the display.
        /// </summary>
        public static void DrawWaterMark(FlowDocument element, double pixelPerDip)
        {
            string watermarkValue = LocalizationProvider.Get("EvaluationVersion");

            DrawingGroup drawingGroup = new DrawingGroup();

            // Open the DrawingGroup in order to access the DrawingContext.
            using (DrawingContext drawingContext = drawingGroup.Open())
            {
                var typeface = new Typeface(new System.Windows.Media.FontFamily("Segoe UI"), FontStyles.Normal, System.Windows.FontWeights.Normal, FontStretches.Normal);
                var formattedText = new FormattedText(watermarkValue, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, 48, System.Windows.Media.Brushes.Black, pixelPerDip);
                var geometry = formattedText.BuildGeometry(new Point(0, 0));
                geometry.Transform = new RotateTransform(-15, 0, 0);
                drawingContext.DrawRoundedRectangle(System.Windows.Media.Brushes.PapayaWhip, null, new Rect(new Size(0, 0)), 5, 5);
                drawingContext.DrawGeometry(System.Windows.Media.Brushes.LightGray, new System.Windows.Media.Pen(System.Windows.Media.Brushes.LightGray, 1.5), geometry);

                element.Background = new DrawingBrush(drawingGroup);
            }
        }

        /// <summary>
        /// Samples the normal density at n evenly spaced x values from x0 to x1, both ends
        /// included. For x0 = 0, x1 = 10 and n = 11 the step is 1. At x = mean with variance 1, y =
        /// 1/√(2π) ≈ 0.399. The variance parameter is σ², not σ.
        /// </summary>
        public static DataPointSeries CreateNormalDistributionSeries(double x0, double x1,
        double mean, double variance, int n = 1000)
        {
            var s = new OxyPlot.Series.LineSeries() { Title = $"μ={mean}, σ²={variance}" };

            for (var i = 0; i < n; i++)
            {
                var x = x0 + (x1 - x0) * i / (n - 1);
                var y = 1d / (Math.Sqrt(2 * Math.PI * variance)) * Math.Exp(-(x - mean) * (x - mean) / 2 / variance);
                s.Points.Add(new DataPoint(x, y));
            }

            return s;
        }

        /// <summary>
        /// The chart gets one layout pass, then RaiseAll pushes the drawing service and title to
        /// the section's bindings. The chart is laid out again around Draw so the canvas has
        /// content before it is captured.
        /// </summary>
        public static void RenderInteractiveDrawing(PrintSectionVm vm, MainPrint flowToPrint, double width, double height)
        {
            var chart = new InteractiveDrawingControl();
            var section = new SectionDrawing();
            section.DocSection.DataContext = vm;

            var size = new Size(width, height);

            chart.Measure(size);
            chart.Arrange(new Rect(new Point(0, 0), chart.RenderSize));
            chart.UpdateLayout();
            vm.RaiseAll();
            chart.Measure(size);
            chart.Draw(vm.DrawingService);
            chart.Arrange(new Rect(new Point(0, 0), chart.RenderSize));
            chart.UpdateLayout();

            // Render to Bitmap
            double extendedWidth = size.Width + (size.Width / 10); // 10% margin
            double extendedHeight = size.Height + (size.Height / 10); // 10% margin

            // A 600 × 400 area becomes 660 × 440, which gives a 1980 × 1320 pixel bitmap at 300
            // DPI.
            double scaleFactor = 3; // Choose a scale factor for higher resolution

            // Create a RenderTargetBitmap with the specified scale factor.
            RenderTargetBitmap bmp = new RenderTargetBitmap(
                Convert.ToInt32(extendedWidth * scaleFactor),
                Convert.ToInt32(extendedHeight * scaleFactor),
                300, // DPI X
                300, // DPI Y
                PixelFormats.Pbgra32 // Use a format that preserves alpha
            );

            // Create a DrawingVisual.
            DrawingVisual drawingVisual = new DrawingVisual();

            // Use the DrawingContext to draw the VisualBrush onto the DrawingVisual.
            using (DrawingContext dc = drawingVisual.RenderOpen())
            {
                // The brush shows the canvas from its origin to the extended size, unstretched and
                // pinned top-left, so the drawing keeps its scale and anything beyond that region
                // is cut off.
                VisualBrush visualBrush = new VisualBrush(chart.DrawingCutCanvas)
                {
                    Stretch = Stretch.None,
                    AlignmentX = AlignmentX.Left,
                    AlignmentY = AlignmentY.Top,
                    Viewbox = new Rect(0, 0, extendedWidth, extendedHeight), // Set the original size
                    ViewboxUnits = BrushMappingMode.Absolute
                };
                dc.DrawRectangle(visualBrush, null, new Rect(0, 0, extendedWidth, extendedHeight));
                dc.Close();
            }

            // Render the DrawingVisual into the RenderTargetBitmap.
            bmp.Render(drawingVisual);


            section.DrawingImage.Source = bmp;
            flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
        }
        

        /// <summary>
        /// Width falls back from ActualWidth to Width to 700, and height from ActualHeight to
        /// Height to 400, so a chart never shown on screen prints at 700 × 400. The title is
        /// wrapped against that width before the model is attached. The chart and its parent are
        /// then laid out at that size, and the plot is redrawn with its data refreshed.
        /// </summary>
        private static void RenderGraph(UIElement parent, PlotView chart, PlotModel model)
        {
            double width = chart.ActualWidth;

            if (double.IsNaN(width) || width <= 0)
            {
                width = !double.IsNaN(chart.Width) && chart.Width > 0 ? chart.Width : 700.0;
            }

            WrapTitleUnitIfTooLong(model, width);

            chart.Model = model;

            double height = chart.ActualHeight;
            if (double.IsNaN(height) || height <= 0)
            {
                height = !double.IsNaN(chart.Height) && chart.Height > 0 ? chart.Height : 400.0;
            }
            var size = new Size(width, height);

            chart.Measure(size);
            chart.Arrange(new Rect(new Point(0, 0), size));
            chart.UpdateLayout();

            parent.Measure(size);
            parent.Arrange(new Rect(new Point(0, 0), size));

            chart.Background = System.Windows.Media.Brushes.Transparent;
            chart.InvalidatePlot(true);
            parent.UpdateLayout();
        }

        /// <summary>
        /// Moves a trailing bracketed unit onto its own line when the bold title is wider than the
        /// chart minus 60. "Outlet pressure [kPa]" becomes "Outlet pressure", a line break, then
        /// "[kPa]", and the space is dropped. A title already holding a line break is skipped, so a
        /// second call changes nothing.
        /// </summary>
        private static void WrapTitleUnitIfTooLong(PlotModel model, double chartWidth)
        {
            var title = model?.Title;
            if (string.IsNullOrEmpty(title) || title.Contains('\n')) return;

            var unitSep = title.LastIndexOf(" [", StringComparison.Ordinal);
            if (unitSep <= 0) return;

            var maxWidth = chartWidth - 60; // padding na bokach
            var typeface = new Typeface(new System.Windows.Media.FontFamily(model.DefaultFont ?? "Segoe UI"),
                FontStyles.Normal, System.Windows.FontWeights.Bold, FontStretches.Normal);

            var ft = new FormattedText(title, System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight, typeface, model.TitleFontSize,
                System.Windows.Media.Brushes.Black, 1.0);

            if (ft.WidthIncludingTrailingWhitespace > maxWidth)
                model.Title = title.Substring(0, unitSep) + "\n" + title.Substring(unitSep + 1);
        }

        /// <summary>
        /// Tries three times to reach the inner PlotView: first the current value, then after
        /// applying the template, then after laying out the control's parent with unlimited space.
        /// It returns null for a null control or when all three attempts fail.
        /// </summary>
        public static PlotView? EnsurePlotViewTemplate(SydeNo.GraphWithTable.Control.SolnerexPlotView? solnerexPlotView)
        {
            if (solnerexPlotView == null)
                return null;

            if (solnerexPlotView.CurrentPlotViewSubject.Value != null)
                return solnerexPlotView.CurrentPlotViewSubject.Value;

            
            solnerexPlotView.ApplyTemplate();
            solnerexPlotView.UpdateLayout();
    

            if (solnerexPlotView.CurrentPlotViewSubject.Value != null )
                return solnerexPlotView.CurrentPlotViewSubject.Value;

            
            if (solnerexPlotView.Parent is UIElement parent)
            {
                parent.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                parent.Arrange(new Rect(new Point(0, 0), parent.DesiredSize));
                parent.UpdateLayout();
            }

            return solnerexPlotView.CurrentPlotViewSubject.Value;
        }
    
        /// <summary>
        /// Throws instead of rendering nothing when the inner PlotView cannot be found.
        /// </summary>
        public static void RenderGraphSafe(UIElement parent, SydeNo.GraphWithTable.Control.SolnerexPlotView solnerexPlotView, PlotModel model)
        {
            var plotView = EnsurePlotViewTemplate(solnerexPlotView);
            if (plotView == null)
            {
                throw new InvalidOperationException("Could not obtain PlotView from SolnerexPlotView. The template may not have been applied properly.");
            }
            RenderGraph(parent, plotView, model);
        }


}

}
