/*
 * Backs a WPF view that shows a set of series either as an OxyPlot chart or as a DataTable,
 * switching between the two through ShowTable. Callers fill SeriesCollection,
 * AnnotationsCollection and the title, range and flag properties, which raise no change
 * notifications themselves, and then call Render. Render builds either the PlotModel through
 * GenerateModel or the table through GenerateTable, then raises the property names the view binds
 * to. Building the model clears TableResult, so while the graph is shown the copy command builds
 * its own table from the series. Axis ranges pass through GetSafeAxisRange, and an X title such as
 * "Moments [kNm]" is split so that the unit moves into the subtitle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommonServiceLocator;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;
using SydeNo.CommandHelpers;
using SydeNo.Licence;
using SydeNo.Logging;
using Axis = OxyPlot.Axes.Axis;
using ArrowAnnotation = SydeNo.GraphWithTable.ViewModel.ArrowAnnotation;
using HorizontalAlignment = OxyPlot.HorizontalAlignment;
using VerticalAlignment = OxyPlot.VerticalAlignment;

namespace SydeNo.GraphWithTable.ViewModel
{
    public class GraphWithTableViewModel : IGraphWithTableViewModel
    {
        private PlotModel _model;
        private bool _showLegend;
        private bool _showTable;

        public GraphWithTableViewModel()
        {
            // The value comes from the property metadata's default rather than from a live
            // element, so no visual tree is needed to choose between sample data and an empty
            // model.
            var descriptor = DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(FrameworkElement));
            var isInDesignMode = (bool)descriptor.Metadata.DefaultValue;
            PopulateTable = true;
            if (isInDesignMode)
            {
                // Designer sample data: one series with F2 formatters whose points hold the
                // plotted value in X and the level in Y.
                SeriesCollection = new SeriesCollection
                {
                    new LineSeries(n => n.ToString("F2", CultureInfo.CurrentUICulture),
                        n => n.ToString("F2", CultureInfo.CurrentUICulture))
                    {
                        DataPointValues = new List<DataPoint> { new(0, 27.0), new(10, 15), new(-10, 15), new(10, 10), new(8, 5), new(0, -15) },
                        Title = "M+",
                    },
                };

                AnnotationsCollection = new AnnotationsCollection
                {
                    new Annotation
                    {
                        Text = "Annotation",
                        Color = Colors.Brown,
                        Fill = Colors.Brown,
                        X = 5,
                        Y = 5
                    }
                };

                // Create Model based on graph data
                GraphXMaxValue = 13;
                GraphXMinValue = -13;
                GraphYTitle = "Levels";
                XUnit = "kNm";
                YUnit = "m";
                GraphXTitle = "Moments [" + XUnit + "]";
                // Assigning through the property already calls Render, so the sample table is
                // built before the explicit Render on the next line runs.
                ShowTable = true;
                Render();
            }
            else
            {
                InitModel();
            }

            // The commands are created after the model. ShowTableCommand and ShowGraphCommand go
            // through the ShowTable setter, so each click rebuilds the chosen view. CopyCommand is
            // enabled only when the licence is not an evaluation one.
            BusyIndicatorVisibility = Visibility.Collapsed;
            ShowTableCommand = new RelayCommand(_ => ShowTable = true);
            ShowGraphCommand = new RelayCommand(_ => ShowTable = false);
            CopyCommand = new RelayCommand(CopyTableToClipboard, x => CanCopy());
        }

        public void UnloadGraph()
        {
            // The plot is first invalidated without a data update. Assigning null through the
            // setter then invalidates it again with a data update before dropping it, and the
            // property is raised once more afterwards.
            OxyModel?.InvalidatePlot(false);
            OxyModel = null;
            OnPropertyChanged("OxyModel");
        }
        public ICommand ShowGraphCommand { get; }

        public ICommand ShowTableCommand { get; }

        public ICommand CopyCommand { get; }

        public LegendPosition GraphLegendPosition { get; set; }

        public string TableYTitle { get; set; }

        public string GraphYTitle { get; set; }
        public string GraphXTitle { get; set; }
        public string GraphSubtitle { get; set; }

        /// <summary>
        /// Title displayed in the tab header
        /// </summary>
        public string Title
        {
            // The tab header shows the whole X title, including its bracketed unit.
            get { return GraphXTitle; }
        }

        public double GraphXMaxValue { get; set; }

        public double GraphXMinValue { get; set; }

        public double GraphYMaxValue { get; set; } = Double.NaN;
        public double GraphYMinValue { get; set; } = Double.NaN;

        public bool MinMaxVisible
        {
            // False while the table is shown or while no series has been added. SeriesCollection
            // must not be null; the constructor always sets it, either through InitModel or in the
            // design-mode branch.
            get { return SeriesCollection.Count > 0 && !ShowTable; }
        }

        public bool IsTableReadOnly { get; set; } = true;

        /// <summary>
        /// We don't want to populate table when not needed to save CPU time
        /// </summary>
        public bool PopulateTable { get; set; }

        public double ComplementaryValue { get; set; } = Double.NaN;
        public bool ShowMinMaxOnGraph { get; set; } = true;
        public bool ShowLeftAndRightLegend { get; set; } = true;
        public bool ShowMinOnGraph { get; set; } = true;
        public bool ShowMaxOnGraph { get; set; } = true;

        /// <summary>
        /// Resolved from the service locator on every read. CanCopy and the RaisePropertiesChanged
        /// notification both depend on it.
        /// </summary>
        public bool IsEvaluationLicence => ServiceLocator.Current.GetInstance<ILicenceProvider>().IsEvaluation;

        public PlotModel OxyModel
        {
            get { return _model; }
            set
            {
                // The outgoing model is invalidated with a data update before the swap. The
                // incoming model is not invalidated here; RenderGraph does that after
                // GenerateModel returns.
                if (OxyModel != null)
                {
                    OxyModel.InvalidatePlot(true);
                }
                _model = value;
                OnPropertyChanged("OxyModel");
            }
        }

        private bool CanCopy()
        {
            return !IsEvaluationLicence;
        }

        /// <summary>
        /// Writes the table as tab-separated text with every cell in double quotes and CRLF line
        /// ends. The header uses column captions, not names, e.g. "Levels" tab "M+" followed by one
        /// line per row. While the graph is shown no table is built (GenerateModel drops it), so the
        /// copy builds one from the series.
        /// </summary>
        private void CopyTableToClipboard(object obj)
        {
            var stringTable = new StringBuilder();
            var dataTable = TableResult ?? GenerateTable();

            foreach (DataColumn dataColumn in dataTable.Columns)
            {
                stringTable.Append($"\"{dataColumn.Caption}\"\t");
            }
            // Drops the tab after the last caption. The check keeps Remove away from an empty
            // builder when the table has no columns.
            if (stringTable.Length > 0)
            {
                stringTable.Remove(stringTable.Length - 1, 1);
            }

            stringTable.Append("\r\n");
            foreach (DataRow dataRow in dataTable.Rows)
            {
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    stringTable.Append($"\"{dataRow[i]}\"\t");
                }
                // GenerateTable adds rows only when it has at least one column, so each row ends
                // in a tab that can be removed.
                stringTable.Remove(stringTable.Length - 1, 1);
                stringTable.Append("\r\n");
            }

            Clipboard.SetText(stringTable.ToString());
        }

        /// <summary>
        /// Initialization
        /// </summary>
        private void InitModel()
        {
            SeriesCollection = new SeriesCollection();
            AnnotationsCollection = new AnnotationsCollection();
            GraphXMaxValue = 1;
            GraphXMinValue = -1;
            GraphXTitle = "";
            GraphYTitle = "";
            // Writes the field instead of ShowTable, because the property setter would call Render
            // during construction.
            _showTable = false;
            GraphLegendPosition = LegendPosition.BottomRight;
        }

        private static (double min, double max) GetSafeAxisRange(double min, double max)
        {
            // A NaN bound is returned unchanged. OxyPlot treats a NaN Minimum or Maximum as
            // automatic, so that side of the axis auto-scales.
            if (double.IsNaN(min) || double.IsNaN(max))
            {
                return (min, max);
            }

            // A magnitude above 1e100, including either infinity, turns both bounds into NaN so
            // that the whole axis auto-scales.
            if (Math.Abs(min) > 1.0e100 || Math.Abs(max) > 1.0e100)
            {
                return (double.NaN, double.NaN);
            }

            // Reversed bounds are swapped, so (5, -3) becomes (-3, 5).
            if (min > max)
            {
                var swap = max;
                max = min;
                min = swap;
            }

            // A span no larger than a billionth of the larger magnitude counts as zero and is
            // widened by 5 percent of that magnitude on each side. For example, (20, 20) gives
            // range 20 and pad 1, so (19, 21); (0, 0) has no magnitude, gets pad 1, and becomes
            // (-1, 1).
            var range = Math.Max(Math.Abs(min), Math.Abs(max));
            if ((max - min) <= range * 1.0e-9)
            {
                var pad = range > 0 ? range * 0.05 : 1.0;
                return (min - pad, max + pad);
            }

            return (min, max);
        }

        private static (string TitleWithoutUnit, string Unit) SplitTitleAndUnit(string graphTitle)
        {
            // Convention: units are wrapped in [ ] at the end of the title, e.g. "Moment [kNm]".
            // OxyPlot titles cannot fit such long strings so we split them onto a separate subtitle line.
            if (string.IsNullOrEmpty(graphTitle) || !graphTitle.EndsWith("]"))
            {
                return (graphTitle, string.Empty);
            }
            // Looks for the last space followed by a bracket. For "Moments [kNm]" the index is 7,
            // giving the title "Moments" and the unit "[kNm]" with its brackets kept. A title that
            // starts with " [" has index 0, and "kNm]" has no match at all; both are returned
            // whole.
            int bracketIndex = graphTitle.LastIndexOf(" [", StringComparison.Ordinal);
            if (bracketIndex <= 0)
            {
                return (graphTitle, string.Empty);
            }
            return (graphTitle.Substring(0, bracketIndex), graphTitle.Substring(bracketIndex + 1));
        }

        /// <summary>
        /// Builds a new PlotModel from the current properties and collections, replaces OxyModel
        /// with it and clears TableResult. It does not invalidate the new plot; RenderGraph does
        /// that. The subtitle joins GraphSubtitle and the split unit with a space and skips empty
        /// parts, so "ULS" and "[kNm]" give "ULS [kNm]".
        /// </summary>
        private void GenerateModel()
        {
            // Split the unit (if any) out of the X-axis title so it can be displayed as a subtitle.
            var (graphTitle, graphUnit) = SplitTitleAndUnit(GraphXTitle);

            // Create Model
            var compositePlotModel = new PlotModel
            {
                Title = graphTitle,
                TitleFontSize = 12,
                TitleFontWeight = OxyPlot.FontWeights.Bold,
                TitlePadding = 5,
                TitleHorizontalAlignment = TitleHorizontalAlignment.CenteredWithinView,
                TitleClippingLength = 1,
                TitleToolTip = GraphXTitle,
                Subtitle = string.Join(" ", new[] { GraphSubtitle, graphUnit }.Where(s => !string.IsNullOrEmpty(s))),
                SubtitleFontSize = 11,
                PlotAreaBorderThickness = new OxyThickness(0),
            };
            // A single legend, placed at GraphLegendPosition, which InitModel sets to the bottom
            // right.
            compositePlotModel.Legends.Add(new Legend { LegendPosition = GraphLegendPosition });

            // Guard against min == max / NaN / infinite ranges, which trip OxyPlot's axis
            // inversion detection ("Interval remains negative if reversing the axis.").
            var (yMin, yMax) = GetSafeAxisRange(GraphYMinValue, GraphYMaxValue);
            // GraphYMinValue and GraphYMaxValue default to NaN, so the Y axis auto-scales unless a
            // caller sets them. The X axis below is given no title because the X title is shown as
            // the model title.
            var (xMin, xMax) = GetSafeAxisRange(GraphXMinValue, GraphXMaxValue);

            // Create Y-Axis
            compositePlotModel.Axes.Add(new LinearAxis
            {
                Position = OxyPlot.Axes.AxisPosition.Left,
                Minimum = yMin,
                Maximum = yMax,
                Title = GraphYTitle,
                TitleFontSize = 12,
                TitleFontWeight = OxyPlot.FontWeights.Bold,
                ExtraGridlines = new double[] { 0 },
                ExtraGridlineColor = OxyColors.Black,
                MinorGridlineColor = OxyColor.Parse("#11000000"),
                MajorGridlineColor = OxyColor.Parse("#33000000"),
                MajorGridlineStyle = LineStyle.Dash,
                MinorGridlineStyle = LineStyle.Dot,
                AxislineColor = OxyColors.Gray,
                TicklineColor = OxyColors.Gray,
                AxislineThickness = 1,
                AxislineStyle = LineStyle.Solid,
                TextColor = OxyColors.DimGray
            });

            // Create X-Axis
            compositePlotModel.Axes.Add(new LinearAxis
            {
                Position = OxyPlot.Axes.AxisPosition.Bottom,
                Minimum = xMin,
                Maximum = xMax,
                ExtraGridlines = new double[] { 0 },
                ExtraGridlineColor = OxyColors.Black,
                MinorGridlineColor = OxyColor.Parse("#11000000"),
                MajorGridlineColor = OxyColor.Parse("#33000000"),
                MajorGridlineStyle = LineStyle.Dash,
                MinorGridlineStyle = LineStyle.Dot,
                AxislineColor = OxyColors.Gray,
                TicklineColor = OxyColors.Gray,
                AxislineThickness = 1,
                AxislineStyle = LineStyle.Solid,
                TextColor = OxyColors.DimGray
            });

            // Convert all series
            var plottedLegends = new List<Tuple<Color, LineStyle, string>>();
            // Series are converted in collection order, and null entries are skipped.
            foreach (var series in SeriesCollection)
            {
                if (series == null) continue;
                // A filled series becomes an area series with a transparent outline and no title.
                // Its fill takes the alpha from Color but the red, green and blue from FillColor.
                if (series.Filled)
                {
                    var oxyLineSeries = new AreaSeries
                    {
                        ItemsSource = series.DataPointValues,
                        Fill = OxyColor.FromArgb(series.Color.A, series.FillColor.R, series.FillColor.G, series.FillColor.B),
                        Color = OxyColors.Transparent,
                        Dashes = series.Dashes,
                    };
                    compositePlotModel.Series.Add(oxyLineSeries);
                }
                else
                {
                    var oxyLineSeries = new OxyPlot.Series.LineSeries();

                    // A legend title goes only to the first line series with a given colour, line
                    // style and Graphlegend text, and only when both ShowInLegend and ShowLegend
                    // are on. Later matches get an empty title, so repeated curves of one kind
                    // share a single entry.
                    if (series.ShowInLegend && ShowLegend &&
                        !plottedLegends.Exists(x => x.Item1 == series.Color && x.Item2 == series.LineStyle && x.Item3 == series.Graphlegend))
                    {
                        oxyLineSeries.Title = series.Graphlegend;
                        plottedLegends.Add(new Tuple<Color, LineStyle, string>(series.Color, series.LineStyle, series.Graphlegend));
                    }
                    else
                    {
                        oxyLineSeries.Title = string.Empty;
                    }

                    oxyLineSeries.StrokeThickness = series.StrokeThickness;
                    oxyLineSeries.LineStyle = series.LineStyle;
                    oxyLineSeries.ItemsSource = series.DataPointValues;
                    oxyLineSeries.Dashes = series.Dashes;
                    oxyLineSeries.Color = OxyColor.FromArgb(series.Color.A, series.Color.R, series.Color.G, series.Color.B);

                    compositePlotModel.Series.Add(oxyLineSeries);
                }
            }

            // Convert all annotations
            foreach (var annotation in AnnotationsCollection)
            {
                if (annotation == null)
                {
                    continue;
                }

                // An ArrowAnnotation becomes two OxyPlot arrows over the same segment, pointing in
                // opposite directions, which draws a head at each end. Neither arrow is given
                // text.
                var arrow = annotation as ArrowAnnotation;
                if (arrow != null)
                {
                    var arrowAnnotation = new OxyPlot.Annotations.ArrowAnnotation();

                    arrowAnnotation.StartPoint = arrow.StartPoint;
                    arrowAnnotation.EndPoint = arrow.EndPoint;
                    arrowAnnotation.StrokeThickness = 1;
                    arrowAnnotation.HeadLength = 3;
                    arrowAnnotation.TextHorizontalAlignment = ToOxyHAlignement(arrow.TextHorizontalAlignment);

                    arrowAnnotation.TextVerticalAlignment = ToOxyValignement(arrow.TextVerticalAlignment);
                    arrowAnnotation.Color = OxyColor.FromArgb(arrow.Color.A, arrow.Color.R, arrow.Color.G, arrow.Color.B);
                    arrowAnnotation.TextColor = OxyColor.FromArgb(arrow.Color.A, arrow.Color.R, arrow.Color.G, arrow.Color.B);
                    compositePlotModel.Annotations.Add(arrowAnnotation);

                    var arrowAnnotation2 = new OxyPlot.Annotations.ArrowAnnotation();
                    arrowAnnotation2.StartPoint = arrow.EndPoint;
                    arrowAnnotation2.EndPoint = arrow.StartPoint;
                    arrowAnnotation2.StrokeThickness = 1;
                    arrowAnnotation2.HeadLength = 3;
                    arrowAnnotation2.TextColor = OxyColor.FromArgb(arrow.Color.A, arrow.Color.R, arrow.Color.G, arrow.Color.B);
                    arrowAnnotation2.TextHorizontalAlignment = ToOxyHAlignement(arrow.TextHorizontalAlignment);
                    arrowAnnotation2.TextVerticalAlignment = ToOxyValignement(arrow.TextVerticalAlignment);
                    arrowAnnotation2.Color = OxyColor.FromArgb(arrow.Color.A, arrow.Color.R, arrow.Color.G, arrow.Color.B);
                    compositePlotModel.Annotations.Add(arrowAnnotation2);
                }
                else
                {
                    // Any other annotation becomes a size-4 point marker with its text, tooltip
                    // and position. The text is drawn in Color and the marker is filled with Fill.
                    var pointAnnotation = new PointAnnotation();
                    pointAnnotation.Text = annotation.Text;
                    pointAnnotation.ToolTip = annotation.ToolTip;
                    pointAnnotation.X = annotation.X;
                    pointAnnotation.Y = annotation.Y;
                    pointAnnotation.Size = 4;
                    pointAnnotation.TextColor = OxyColor.FromArgb(annotation.Color.A, annotation.Color.R, annotation.Color.G, annotation.Color.B);

                    pointAnnotation.TextHorizontalAlignment = ToOxyHAlignement(annotation.TextHorizontalAlignment);
                    pointAnnotation.TextVerticalAlignment = ToOxyValignement(annotation.TextVerticalAlignment);
                    pointAnnotation.Fill = OxyColor.FromArgb(annotation.Fill.A, annotation.Fill.R, annotation.Fill.G, annotation.Fill.B);

                    compositePlotModel.Annotations.Add(pointAnnotation);
                }
            }

            // The table is dropped every time a model is built. CopyTableToClipboard rebuilds one
            // from the series when it needs it.
            TableResult = null;
            if (ShowTable)
            {
                OnPropertyChanged("TableResult");
            }
            OxyModel = compositePlotModel;
            OnPropertyChanged("OxyModel");
        }

        public bool ShowLegend
        {
            get { return _showLegend; }
            set
            {
                // Stores the flag that GenerateModel reads, and applies it at once to the existing
                // model through DisplayLegend.
                _showLegend = value;
                DisplayLegend(value);
            }
        }

        /// <summary>
        /// Show or hide all existing series from their legend
        /// </summary>
        /// <param name="show">Is the series shown in their legend</param>
        public void DisplayLegend(bool show)
        {
            // Pairs SeriesCollection[i] with OxyModel.Series[i] by position and stops when the
            // model holds fewer series. Titles here come from Title, whereas GenerateModel uses
            // Graphlegend and merges repeated entries. OxyModel must be non-null whenever
            // SeriesCollection has items.
            for (var i = 0; i < SeriesCollection.Count; i++)
            {
                if (i > OxyModel.Series.Count - 1) break;
                //Dont display legend if the series itself doesn't have it
                OxyModel.Series[i].Title = show && SeriesCollection[i].ShowInLegend ? SeriesCollection[i].Title : string.Empty;
            }
            OnPropertyChanged("ShowLegend");
            OnPropertyChanged("OxyModel");
        }

        /// <summary>
        /// Rebuilds whichever view _showTable selects, raises the names both views share and logs
        /// the elapsed milliseconds. Changes to the plain properties reach the bindings only
        /// through this call.
        /// </summary>
        public void Render()
        {
            var sw = Stopwatch.StartNew();
            ILoggerService logger = ServiceLocator.Current.GetInstance<ILoggerService>();
            logger.Debug("Start rendering GraphWithTable.Render");
            if (!_showTable)
            {
                RenderGraph();
            }
            else
            {
                RenderTable();
            }
            RaisePropertiesChanged();

            logger.Debug($"Total time taken: {sw.ElapsedMilliseconds} ms - GraphWithTable.Render");
        }

        private void RenderGraph()
        {
            // GenerateModel has already replaced OxyModel, so this invalidation, with a data
            // update, reaches the new model.
            GenerateModel();
            OxyModel.InvalidatePlot(true);

            // The auto-properties raise nothing, so every name the graph view may bind to is
            // raised here after each rebuild. This includes computed ones such as MinMaxVisible,
            // MinAndMaxVisible and ShowComplementaryValue.
            OnPropertyChanged("OxyModel");
            OnPropertyChanged("GraphYTitle");
            OnPropertyChanged("GraphXTitle");
            OnPropertyChanged("GraphXTooltipDataLabel");
            OnPropertyChanged("GraphYTooltipDataLabel");

            OnPropertyChanged("GraphXMaxValue");
            OnPropertyChanged("GraphXMinValue");
            OnPropertyChanged("GraphYMaxValue");
            OnPropertyChanged("GraphYMinValue");

            OnPropertyChanged("ShowMinMaxOnGraph");
            OnPropertyChanged("ShowMinOnGraph");
            OnPropertyChanged("ShowMaxOnGraph");
            OnPropertyChanged("MinAndMaxVisible");
            OnPropertyChanged("MinMaxVisible");

            OnPropertyChanged("ComplementaryValue");
            OnPropertyChanged("ComplementaryValueUnit");
            OnPropertyChanged("ShowComplementaryValue");

            OnPropertyChanged("XMinValue");
            OnPropertyChanged("XMaxValue");
            OnPropertyChanged("XUnit");
            OnPropertyChanged("YUnit");

            OnPropertyChanged("LeftLegend");
            OnPropertyChanged("RightLegend");
            OnPropertyChanged("ShowLeftAndRightLegend");
        }

        private void RenderTable()
        {
            // The busy indicator is shown before and hidden after the synchronous table build,
            // with a notification for each change.
            BusyIndicatorVisibility = Visibility.Visible;
            OnPropertyChanged("BusyIndicatorVisibility");
            TableResult = GenerateTable();

            OnPropertyChanged("TableResult");
            BusyIndicatorVisibility = Visibility.Collapsed;
            OnPropertyChanged("BusyIndicatorVisibility");
            OnPropertyChanged("IsTableReadOnly");
        }

        private void RaisePropertiesChanged()
        {
            OnPropertyChanged("TableYTitle");
            OnPropertyChanged("IsEvaluationLicence");
        }

        public DataGridCellInfo CurrentCell { get; set; }

        /// <summary>
        /// Builds a string table from the series marked ShowInTable. It has a first column
        /// captioned TableYTitle, then one column per series captioned with its Title, and one row
        /// per point index. If no series qualifies, it returns a table with no columns and no rows.
        /// </summary>
        private DataTable GenerateTable()
        {
            var sw = Stopwatch.StartNew();
            ILoggerService logger = ServiceLocator.Current.GetInstance<ILoggerService>();
            logger.Debug("Start rendering GraphWithTable.RenderTable");
            var usableSeries = new List<ISeries>();
            var lineCounter = double.NaN;
            var excludedSeries = new List<string>();

            foreach (var s in SeriesCollection)
            {
                if (s?.DataPointValues != null && s.ShowInTable)
                {
                    // The first qualifying series fixes the row count. For counts 10, 10 and 8,
                    // the first two are kept and the third is excluded and logged as "Title (8
                    // points)".
                    if (double.IsNaN(lineCounter))
                    {
                        lineCounter = s.DataPointValues.Count;
                    }
                    if (s.DataPointValues.Count == lineCounter)
                    {
                        usableSeries.Add(s);
                    }
                    else
                    {
                        // Don't include this series, not the same number of points than others
                        excludedSeries.Add($"{s.Title} ({s.DataPointValues.Count} points)");
                        logger.Error($"Series '{s.Title}' has {s.DataPointValues.Count} DataPoints but expected {lineCounter}. Skipping from table.");
                    }
                }
            }

            if (excludedSeries.Count > 0)
            {
                logger.Error("The following series were excluded from the table due to inconsistent DataPoint counts: " + string.Join(", ", excludedSeries));
            }

            DataTable tmpTable = new DataTable();
            var columnCounter = usableSeries.Count;
            if (columnCounter == 0)
            {
                return tmpTable;
            }
            // These characters are removed from column names only; Caption keeps the original
            // text, which the clipboard header uses. Names that come out equal, such as those from
            // "M+ [a]" and "M+ (a)", make Columns.Add throw DuplicateNameException. An empty name
            // is given a default ColumnN name when the column is added.
            var invalidCharacters = new[] { "(", ")", @"\", "/", "[", "]", "." };
            var columnName = TableYTitle ?? string.Empty;
            foreach (var c in invalidCharacters)
            {
                columnName = columnName.Replace(c, string.Empty);
            }

            tmpTable.Columns.Add(new DataColumn(columnName) { Caption = TableYTitle });

            for (var i = 0; i < columnCounter; i++)
            {
                columnName = usableSeries[i].Title ?? string.Empty;
                var columnCaption = columnName;
                // A leading space is kept and prefixed with an underscore, so " M+" becomes the
                // name "_ M+" while its caption stays " M+".
                if (columnName.StartsWith(" "))
                {
                    columnName = "_" + columnName;
                }
                foreach (var c in invalidCharacters)
                {
                    columnName = columnName.Replace(c, string.Empty);
                }
                tmpTable.Columns.Add(new DataColumn(columnName) { Caption = columnCaption });
            }

            // Column 0 of each row holds the first series' Y value, formatted with its
            // YDataFormatter. The other columns hold each series' X value at the same index,
            // formatted with that series' XDataFormatter. With the design-mode data and a point
            // decimal separator, the first row reads "27.00", "0.00".
            for (var j = 0; j < lineCounter; j++)
            {
                var array = new string[columnCounter + 1];
                array[0] = usableSeries[0].YDataFormatter(usableSeries[0].DataPointValues[j].Y);

                // Row
                for (var i = 0; i < columnCounter; i++)
                {
                    array[i + 1] = usableSeries[i].XDataFormatter(usableSeries[i].DataPointValues[j].X);
                }
                tmpTable.Rows.Add(array);
            }

            logger.Debug($"Total time taken: {sw.ElapsedMilliseconds} ms - GraphWithTable.RenderTable");
            return tmpTable;
        }

        /// <summary>
        /// Center maps to Middle. Stretch, the only value without a case, falls back to Top.
        /// </summary>
        private VerticalAlignment ToOxyValignement(System.Windows.VerticalAlignment textVerticalAlignment)
        {
            switch (textVerticalAlignment)
            {
                case System.Windows.VerticalAlignment.Bottom:
                    return VerticalAlignment.Bottom;
                case System.Windows.VerticalAlignment.Center:
                    return VerticalAlignment.Middle;
                case System.Windows.VerticalAlignment.Top:
                    return VerticalAlignment.Top;
            }
            return VerticalAlignment.Top;
        }

        /// <summary>
        /// Stretch, the only value without a case, falls back to Left.
        /// </summary>
        private HorizontalAlignment ToOxyHAlignement(System.Windows.HorizontalAlignment arrowTextHorizontalAlignment)
        {
            switch (arrowTextHorizontalAlignment)
            {
                case System.Windows.HorizontalAlignment.Left:
                    return HorizontalAlignment.Left;
                case System.Windows.HorizontalAlignment.Center:
                    return HorizontalAlignment.Center;
                case System.Windows.HorizontalAlignment.Right:
                    return HorizontalAlignment.Right;
            }
            return HorizontalAlignment.Left;
        }

        public bool ShowTable
        {
            get { return _showTable; }
            set
            {
                // Every assignment, even one that repeats the current value, raises ShowTable and
                // ShowGraph and calls Render, so the selected view is rebuilt each time.
                _showTable = value;
                OnPropertyChanged("ShowTable");
                OnPropertyChanged("ShowGraph");
                Render();
            }
        }

        public bool ShowGraph
        {
            get { return !ShowTable; }
        }
        public ISeriesCollection SeriesCollection { get; set; }

        public IAnnotationsCollection AnnotationsCollection { get; set; }

        public double XMinValue { get; set; }

        public double XMaxValue { get; set; }

        public string XUnit { get; set; }

        public string YUnit { get; set; }

        public string ComplementaryValueUnit { get; set; }

        /// <summary>
        /// ComplementaryValue defaults to NaN, so the value stays hidden until a caller sets a
        /// number.
        /// </summary>
        public bool ShowComplementaryValue => !double.IsNaN(ComplementaryValue);

        public string LeftLegend { get; set; }
        public string RightLegend { get; set; }
        /// <summary>
        /// Assigned only by RenderTable and cleared by GenerateModel, so it is non-null only when a
        /// table render has come after the last model build.
        /// </summary>
        public DataTable TableResult { get; private set; }

        public bool MinAndMaxVisible
        {
            // Also requires both ShowMinOnGraph and ShowMaxOnGraph.
            get { return MinMaxVisible && ShowMinOnGraph && ShowMaxOnGraph; }
        }
        public string GraphXTooltipDataLabel { get; set; } = "X: ";

        public string GraphYTooltipDataLabel { get; set; } = "Y: ";
        #region INotifyPropertyChanged members

        public Visibility BusyIndicatorVisibility { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public so that callers who change plain properties can notify bindings themselves.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        private bool _disposedValue;

        /// <summary>
        /// Only TableResult is released, and _disposedValue turns any repeat call into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    TableResult?.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Ne changez pas ce code. Placez le code de nettoyage dans la méthode 'Dispose(bool disposing)'
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
