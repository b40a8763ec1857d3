/*
 * Defines a chart control whose left mouse button draws a zoom rectangle and whose hover snaps to
 * the nearest point, and which offers commands to export the plot as a bitmap and to copy values.
 * The constructor subscribes to the plot views published by PlotView and rebinds each non-null
 * view's mouse controller; that subscription is disposed on the first Unloaded. Export is gated by
 * CanExport on the DataContext. The copy command arrives through a dependency property whose
 * changes raise PropertyChanged for the computed ShowCopyToClipboard, so bindings on that flag
 * update.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using OxyPlot;
using SydeNo.CommandHelpers;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.ViewModels;
using System.Windows.Input;

namespace Scage.Controls.Shared
{
    public partial class ChartView : UserControl, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Registered with a change callback because ShowCopyToClipboard is derived from this value
        /// and has no setter that could raise a notification itself.
        /// </summary>
        public static readonly DependencyProperty CopyValuesToClipboardCommandProperty =
            DependencyProperty.Register("CopyValuesToClipboardCommand", typeof(ICommand),
                typeof(ChartView), new PropertyMetadata(null, OnCopyValuesToClipboardCommandChange));

        ICommand _saveCommand;
        /// <summary>
        /// Subscription to the plot view stream, disposed in OnUnloaded so the handler stops
        /// rebinding controllers once the control leaves the tree.
        /// </summary>
        private readonly IDisposable _chartObservable;

        #endregion // Fields

        #region Constructors

        public ChartView()
        {
            InitializeComponent();
            Unloaded += OnUnloaded;
            _chartObservable = PlotView.CurrentPlotViewSubject.AsObservable().Subscribe(plotView =>
            {
                if(plotView != null)
                {
                    // The existing left-button binding is removed first, so the ZoomRectangle
                    // binding below takes the left button rather than sitting alongside it.
                    plotView.ActualController.UnbindMouseDown(OxyPlot.OxyMouseButton.Left);
                    plotView.ActualController.BindMouseEnter(OxyPlot.PlotCommands.HoverSnapTrack);
                    plotView.ActualController.BindMouseDown(OxyPlot.OxyMouseButton.Left, OxyPlot.PlotCommands.ZoomRectangle);
                }
            });
        }

        private void OnUnloaded(object? sender, RoutedEventArgs e)
        {
            // Detaches itself, so the subscription is disposed once per instance even if Unloaded
            // fires again.
            Unloaded -= OnUnloaded;
            _chartObservable?.Dispose();
        }

        #endregion // Constructors

        #region Event handlers

        void AdjustChart(object sender, RoutedEventArgs e)
        {
            // Resets zoom on all axes, and does nothing while no plot view has been published.
            PlotView.CurrentPlotViewSubject.Value?.ResetAllAxes();
        }

        #endregion // Event handlers

        #region Public properties
        /// <summary>
        /// Built once on first read; export is enabled only while the DataContext is a graph view
        /// model outside an evaluation licence that shows its graph (the plot is collapsed under the table).
        /// </summary>
        public ICommand ExportBitmapCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new RelayCommand(_ => SydeNo.Utils.ExportBitmap(PlotView, (IGraphWithTableViewModel)DataContext),
                        x => CanExport());

                return _saveCommand;
            }
        }

        public ICommand CopyValuesToClipboardCommand
        {
            get { return (ICommand)GetValue(CopyValuesToClipboardCommandProperty); }
            set { SetValue(CopyValuesToClipboardCommandProperty, value); }
        }

        public bool ShowCopyToClipboard
        {
            // True whenever any copy command is assigned; a null command leaves it false.
            get { return CopyValuesToClipboardCommand != null; }
        }

        private static void OnCopyValuesToClipboardCommandChange(
            DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var view = depObj as ChartView;
            if (view == null)
                return;

            // Owners that are not a ChartView return above; otherwise this re-raises the
            // ShowCopyToClipboard notification.
            view.Refresh();
        }
        #endregion // Public properties

        public void Refresh()
        {
            OnPropertyChanged(nameof(ShowCopyToClipboard));
        }

        bool CanExport()
        {
            var model = DataContext as IGraphWithTableViewModel;
            // A null DataContext or one of another type yields false instead of throwing; the
            // export action casts DataContext directly and relies on this check passing.
            return model != null && !model.IsEvaluationLicence && model.ShowGraph;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// With no argument the caller's member name is used; Refresh passes the property name
        /// explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion // INotifyPropertyChanged
    }
}
