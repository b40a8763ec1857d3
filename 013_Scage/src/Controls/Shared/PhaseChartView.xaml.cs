/*
 * Defines a chart control whose left button zooms by rectangle and whose hover snaps to points,
 * with a bitmap export command available only outside an evaluation licence. The constructor
 * subscribes to the plot views published by Chart and rebinds each one's mouse controller, and
 * OnUnloaded detaches itself and disposes that subscription. When the chart becomes hidden, the
 * graph view model in DataContext is told to unload its graph.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using System.Runtime.CompilerServices;
using SydeNo.GraphWithTable.ViewModel;
using CommonServiceLocator;
using SydeNo.Licence;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using OxyPlot;
using OxyPlot.Series;
using CommunityToolkit.Mvvm.Messaging;
using SydeNo.ViewModels;

namespace Scage.Controls.Shared
{
    /// <summary>
    /// Interaction logic for PhaseChartView.xaml
    /// </summary>
    public partial class PhaseChartView : UserControl
    {
        #region Private fields

        ICommand? _saveCommand;
        /// <summary>
        /// Created in the constructor; it is the only resource OnUnloaded releases.
        /// </summary>
        private readonly IDisposable _observeChart;
        #endregion // Private fields

        #region Constructor

        public PhaseChartView()
        {
            InitializeComponent();
            Unloaded += OnUnloaded;
            _observeChart = Chart.CurrentPlotViewSubject.AsObservable().Subscribe(plotView =>
            {
                if (plotView != null)
                {
                    plotView.ActualController.UnbindMouseDown(OxyMouseButton.Left);
                    plotView.ActualController.BindMouseEnter(PlotCommands.HoverSnapTrack);
                    plotView.ActualController.BindMouseDown(OxyMouseButton.Left, PlotCommands.ZoomRectangle);
                }
            });
        }
        #endregion // Constructor

        private void OnUnloaded(object? sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;
            _observeChart?.Dispose();
        }
        #region Public properties
        public ICommand ExportBitmapCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new RelayCommand(() => ExportBitmap(), () => CanExport()); ;

                return _saveCommand;
            }
        }
        #endregion // Public properties

        #region Command handlers
        bool CanExport()
        {
            // The licence provider is resolved through the service locator on every query rather
            // than cached.
            var licenceProviver = ServiceLocator.Current.GetInstance<ILicenceProvider>();
            return !licenceProviver.IsEvaluation;
        }

        void ExportBitmap()
        {
            // DataContext must implement IGraphWithTableViewModel here, or the direct cast throws,
            // because CanExport checks only the licence.
            SydeNo.Utils.ExportBitmap(Chart, (IGraphWithTableViewModel)DataContext);
        }
        #endregion // Command handlers

        #region Event Handlers
        //Set zoom scale back to default
        void AdjustChart(object sender, RoutedEventArgs e)
        {
            // Does nothing while no plot view has been published.
            Chart.CurrentPlotViewSubject.Value?.ResetAllAxes();
        }

        private void Chart_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when the new visibility is false and the DataContext is a graph view
            // model; becoming visible again does nothing here.
            if (DataContext is IGraphWithTableViewModel model && !(bool)e.NewValue)
                model.UnloadGraph();
        }
        #endregion
    }
}
