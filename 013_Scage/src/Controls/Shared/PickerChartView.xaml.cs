/*
 * Extends the phase chart so that a left click reports where it landed instead of zooming. A
 * second subscription to the published plot views replaces the left-button binding with a command.
 * On a hit over a line series, that command passes the click position in data coordinates, the hit
 * data point and a series index to the MouseLeftButtonDownCommand action. Unloading disposes that
 * subscription and clears the binding; a later Loaded finds the field null and subscribes again.
 */
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections;
using System.Reactive.Linq;
using System.Windows;

namespace Scage.Controls.Shared
{
    public class PickerChartView : PhaseChartView
    {
        public static readonly DependencyProperty MouseLeftButtonDownCommandProperty =
            DependencyProperty.Register("MouseLeftButtonDownCommand", typeof(Action<Point, DataPoint, int>), typeof(PickerChartView), new PropertyMetadata(null));

        #region Overrides
        /// <summary>
        /// Null between an unload and the next load; OnLoaded uses that to decide whether to
        /// resubscribe.
        /// </summary>
        private IDisposable _observeChart;

        public PickerChartView() : base()
        {
            Unloaded += OnUnloaded;
            Loaded += OnLoaded;
            // Made after the base constructor has subscribed its own zoom handler, so this is a
            // second handler on the same plot view stream, and its handler replaces the
            // left-button binding.
            _observeChart = ObserveChart();
        }

        private void OnLoaded(object? sender, RoutedEventArgs e)
        {
            // On the first load the constructor's subscription still exists, so nothing is
            // subscribed twice.
            if (_observeChart != null)
                return;
            // OnUnloaded removes itself when it runs, so it has to be attached again for the next
            // unload.
            Unloaded += OnUnloaded;
            _observeChart = ObserveChart();
        }

        private IDisposable ObserveChart()
        {
            return Chart.CurrentPlotViewSubject.AsObservable().Subscribe(plotView =>
            {
                if (plotView != null)
                {
                    plotView.ActualController.UnbindMouseDown(OxyMouseButton.Left);
                    plotView.ActualController.BindMouseDown(OxyMouseButton.Left, new DelegatePlotCommand<OxyMouseDownEventArgs>((view, controller, arg3) =>
                    {
                        var legendColor = System.Windows.Media.Colors.Red;
                        // Red converted to an OxyColor; series drawn in exactly this colour are
                        // not counted toward the index.
                        var firstLegendColor = OxyColor.FromArgb(legendColor.A, legendColor.R, legendColor.G, legendColor.B);
                        // Item is unboxed as a nullable DataPoint, so a missing hit or an item of
                        // another type ends the click with no callback.
                        var dataPoint = arg3.HitTestResult?.Item as DataPoint?;
                        if (dataPoint == null)
                            return;
                        var hitTestSelectedSeries = arg3.HitTestResult.Element as LineSeries;
                        if (hitTestSelectedSeries == null)
                            return;

                        int index = 0;
                        foreach (var series in plotView.ActualModel.Series)
                        {
                            var lineSeries = series as LineSeries;
                            if (lineSeries == null)
                                continue;

                            // A series counts as the clicked one when both its item count and its
                            // element hash code match; if none matches, the loop counts every
                            // non-red line series.
                            if (Count(lineSeries.ItemsSource) == Count(hitTestSelectedSeries.ItemsSource) &&
                                lineSeries.GetElementHashCode() == hitTestSelectedSeries.GetElementHashCode())
                                break;

                            if (lineSeries.Color != firstLegendColor)
                                ++index;
                        }

                        // Halves the count of non-red series before the clicked one, rounding
                        // down: 5 gives 2 and 4 also gives 2.
                        index = (int)Math.Floor((double)index / 2);
                        Axis bottomAxis = null;
                        Axis leftAxis = null;
                        // If several axes share a position, the last one listed is used.
                        foreach (var axis in view.ActualModel.Axes)
                        {
                            if (axis.Position == AxisPosition.Bottom)
                                bottomAxis = axis;
                            else if (axis.Position == AxisPosition.Left)
                                leftAxis = axis;
                        }
                        // Converts the screen position of the click, not the snapped point, into
                        // data coordinates on those two axes.
                        var dataPointInChart = Axis.InverseTransform(arg3.Position, bottomAxis, leftAxis);
                        // Skipped when no action is bound; the first argument is the click
                        // location, the second the hit series point.
                        MouseLeftButtonDownCommand?.Invoke(new Point(dataPointInChart.X, dataPointInChart.Y), dataPoint.Value, index);
                    }));
                }
            });
        }

        private void OnUnloaded(object? sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;
            _observeChart?.Dispose();
            _observeChart = null;

            // The left-button binding was replaced on this view, so it is removed here and the
            // plot redrawn.
            var currentPlotView = Chart.CurrentPlotViewSubject.Value;
            if (currentPlotView == null)
                return;

            currentPlotView.ActualController.UnbindMouseDown(OxyMouseButton.Left);
            currentPlotView.InvalidatePlot();
        }

        #endregion Overrides

        private int Count(IEnumerable enumerable)
        {
            // Null counts as empty; an ICollection reports its Count directly, and anything else
            // is enumerated once, so a lazy sequence of three items yields 3.
            if (enumerable == null)
                return 0;

            var collection = enumerable as ICollection;
            if (collection != null)
                return collection.Count;

            int count = 0;
            var enumerator = enumerable.GetEnumerator();
            while (enumerator.MoveNext())
                ++count;

            return count;
        }

        #region Dependency Properties
        /// <summary>
        /// A plain Action rather than an ICommand; it defaults to null, in which case a click does
        /// nothing after the hit tests.
        /// </summary>
        public Action<Point, DataPoint, int> MouseLeftButtonDownCommand
        {
            get { return (Action<System.Windows.Point, OxyPlot.DataPoint, int>)GetValue(MouseLeftButtonDownCommandProperty); }
            set { SetValue(MouseLeftButtonDownCommandProperty, value); }
        }

        #endregion
    }
}
