// Stand-in for the outside package OxyPlot.Wpf (not served here): the members this code calls.
using System.Windows;
using System.Windows.Controls;
using OxyPlot;

namespace OxyPlot.Wpf
{
    /// <summary>A control that holds an OxyPlot model and its controller.</summary>
    public class PlotView : Control
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register(nameof(Model), typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null, (d, e) => ((PlotView)d).InvalidatePlot(true)));

        private readonly PlotController _defaultController = new PlotController();

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        public PlotModel ActualModel => Model;

        public IPlotController ActualController => _defaultController;

        /// <summary>Sets every axis of the model back to its initial range.</summary>
        public void ResetAllAxes()
        {
            ActualModel?.ResetAllAxes();
            InvalidatePlot(false);
        }

        /// <summary>Updates the model (its data too when <paramref name="updateData"/>) and redraws the control.</summary>
        public void InvalidatePlot(bool updateData = true)
        {
            ((IPlotModel)ActualModel)?.Update(updateData);
            InvalidateVisual();
        }
    }
}
