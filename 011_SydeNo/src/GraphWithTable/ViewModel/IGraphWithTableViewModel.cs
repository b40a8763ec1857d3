/*
 * Declares what a chart-and-table view binds to: an OxyPlot PlotModel for the chart, a DataTable
 * for the table, and commands to switch between them and to copy. Series and annotations come in
 * through two replaceable collections, while axis bounds, titles, units and legend flags shape the
 * rendering, and Render draws from them. Implementations raise change notifications, also through
 * the public OnPropertyChanged, and are disposable.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OxyPlot;
using OxyPlot.Legends;

namespace SydeNo.GraphWithTable.ViewModel
{
    /// <summary>
    /// A chart or a table built from series and annotations, with the commands that switch and copy them.
    /// </summary>
    public interface IGraphWithTableViewModel : INotifyPropertyChanged, IDisposable
    {
        void UnloadGraph();
        ICommand ShowGraphCommand { get; }
        ICommand ShowTableCommand { get; }
        ICommand CopyCommand { get; }
        LegendPosition GraphLegendPosition { get; set; }
        string TableYTitle { get; set; }
        string GraphYTitle { get; set; }
        string GraphXTitle { get; set; }
        string GraphSubtitle { get; set; }
        string Title { get; }
        double GraphXMaxValue { get; set; }
        double GraphXMinValue { get; set; }
        double GraphYMaxValue { get; set; }
        double GraphYMinValue { get; set; }
        bool MinMaxVisible { get; }
        bool IsTableReadOnly { get; set; }
        bool PopulateTable { get; set; }
        double ComplementaryValue { get; set; }
        bool ShowMinMaxOnGraph { get; set; }
        bool ShowLeftAndRightLegend { get; set; }
        bool ShowMinOnGraph { get; set; }
        bool ShowMaxOnGraph { get; set; }
        bool IsEvaluationLicence { get; }
        PlotModel OxyModel { get; set; }
        bool ShowLegend { get; set; }
        void DisplayLegend(bool show);
        void Render();
        DataGridCellInfo CurrentCell { get; set; }
        /// <summary>
        /// Only ShowTable has a setter through this interface and ShowGraph is read-only, so a
        /// caller changes the visible view through ShowTable or the two show commands.
        /// </summary>
        bool ShowTable { get; set; }
        bool ShowGraph { get; }
        ISeriesCollection SeriesCollection { get; set; }
        IAnnotationsCollection AnnotationsCollection { get; set; }
        double XMinValue { get; set; }
        double XMaxValue { get; set; }
        string XUnit { get; set; }
        string YUnit { get; set; }
        string ComplementaryValueUnit { get; set; }
        bool ShowComplementaryValue { get; }
        string LeftLegend { get; set; }
        string RightLegend { get; set; }
        DataTable TableResult { get; }
        bool MinAndMaxVisible { get; }
        string GraphXTooltipDataLabel { get; set; }
        string GraphYTooltipDataLabel { get; set; }
        Visibility BusyIndicatorVisibility { get; set; }
        /// <summary>
        /// Public so code outside the implementation can raise PropertyChanged by name, for
        /// instance after a series collection is changed in place and no setter runs.
        /// </summary>
        void OnPropertyChanged(string propertyName);
    }
}
