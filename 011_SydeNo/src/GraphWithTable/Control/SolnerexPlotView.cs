using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using OxyPlot.Wpf;

namespace SydeNo.GraphWithTable.Control
{
    /// <summary>
    /// Hosts an OxyPlot PlotView, whose Model is bound to the OxyModel of the data context (an
    /// IGraphWithTableViewModel on screens; printers set the PlotView's Model directly). The
    /// PlotView of the applied template is published through CurrentPlotViewSubject.
    /// </summary>
    public class SolnerexPlotView : System.Windows.Controls.Control
    {
        public const string PlotViewPartName = "PART_PlotView";

        public SolnerexPlotView()
        {
            var plotView = new FrameworkElementFactory(typeof(PlotView), PlotViewPartName);
            plotView.SetBinding(PlotView.ModelProperty, new Binding("OxyModel"));
            Template = new ControlTemplate(typeof(SolnerexPlotView)) { VisualTree = plotView };
        }

        /// <summary>
        /// The hosted PlotView; null until the template is applied.
        /// </summary>
        public BehaviorSubject<PlotView> CurrentPlotViewSubject { get; } = new BehaviorSubject<PlotView>(null);

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            CurrentPlotViewSubject.OnNext(GetTemplateChild(PlotViewPartName) as PlotView);
        }
    }
}
