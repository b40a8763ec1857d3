/*
 * Declares the contract for a card that shows a chart with its table, tracks the limit state and
 * graph shown, and lets a chart point pick a level. Data arrives through SetDatas as a scage file
 * plus a rectangular design. UpdateCharts then takes an envelope graph result asynchronously, and
 * UpdateAnnotations refreshes the annotations.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using OxyPlot;
using OxyPlot.Series;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using SydeNo.GraphWithTable.ViewModel;
using ViewModels.Messages;
using ViewModels.Shared;
using ScageBusinessLibrary.Options;
using ViewModels.ViewModel.Cards;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ViewModels.ViewModel.Shared.Rectangular;

namespace ViewModels.ViewModel.Shared
{
    public interface IGraphicalPickerViewModel : IDataViewModelBased, ICard, ILayoutableItem
    {
        // Observable properties
        IGraphWithTableViewModel ChartViewModel { get; }
        System.Windows.Visibility GraphReloadingVisibility { get; set; }
        EnumSlsUls ShowElsElu { get; set; }
        EnumGraph SelectedGraph { get; set; }
        /// <summary>
        /// Callback set by the consumer; its arguments pair a WPF screen Point with an OxyPlot
        /// DataPoint and an int.
        /// </summary>
        Action<Point, DataPoint, int> SelectLevel { get; set; }
        IEnvelopeSelectionHandlerViewModel EnvelopeSelectionHandler { get; set; }

        // methods

        void SetDatas(IScageFile scageFile, IRectangularDesignViewModel design);

        void UpdateAnnotations();
        Task UpdateCharts(EnvelopeGraphResult results);
    }
}
