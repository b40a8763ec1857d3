/*
 * Calculator-mode design graph card: it passes all charts, renderers and results to the base card.
 * Notify resolves the messenger from the service locator and broadcasts a
 * DataChangedCalculatorMessage. The legends use the localized "Bottom" and "Top" labels and fall
 * back to an empty string when lookup returns null. Both graph sets stay enabled.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using ScageBusinessLibrary;
using SydeNo.GraphWithTable.ViewModel;
using ViewModels.ViewModel.Results;

namespace ViewModels.ViewModel.Calculator.Rectangular
{
    public class RectangularCalculatorDesignGraphCardViewModel : RectangularDesignGraphCardViewModel, IRectangularCalculatorDesignGraphCardViewModel
    {
        public RectangularCalculatorDesignGraphCardViewModel(IConcreteCalcDetailedResultsViewModel detailedResults, IRectangularAsideDrawRenderer asideDrawRendererSls, IRectangularAsideDrawRenderer asideDrawRendererUls, IGraphWithTableViewModel asideDrawSls, IGraphWithTableViewModel asideDrawUls, IGraphWithTableViewModel strainChartUls, IGraphWithTableViewModel strainChartSls, IScageFile scageFile)
            : base(detailedResults, asideDrawRendererSls, asideDrawRendererUls, asideDrawSls, asideDrawUls, strainChartUls, strainChartSls, scageFile)
        {
        }

        protected override bool IsCalculator => true;

        /// <summary>
        /// The messenger is resolved on each call, so the locator must be configured before Notify
        /// runs.
        /// </summary>
        public override void Notify()
        {
            var messenger = ServiceLocator.Current.GetInstance<IMessenger>();
            messenger.Send(new Messages.DataChangedCalculatorMessage());
        }

        public override string LeftLegend => SydeNo.Localisation.LocalizationProvider.Get("Bottom") ?? "";

        public override string RightLegend => SydeNo.Localisation.LocalizationProvider.Get("Top") ?? "";

        /// <summary>
        /// The setters do nothing, so assignments from bindings or base code cannot disable these
        /// graphs.
        /// </summary>
        public override bool EnableSlsGraphs { get => true; set { } }

        public override bool EnableUlsGraphs { get => true; set { } }
    }
}
