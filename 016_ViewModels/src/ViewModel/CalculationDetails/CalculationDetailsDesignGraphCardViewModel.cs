/*
 * Drives the design graph card on the calculation-details screen, building on the rectangular
 * design card. Its legends come from the current case's phasing parameters. Changes are broadcast
 * with a DataChangedCalculationDetailsMessage. On each Refresh, after the base refresh, the card
 * moves its SLS/ULS selection to the limit state that the design parameters allow. It then enables
 * the SLS and ULS graphs to match.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Shared;
using SydeNo.GraphWithTable.ViewModel;
using ViewModels.Messages;
using ViewModels.ViewModel.Calculator.Rectangular;
using ViewModels.ViewModel.Results;

namespace ViewModels.ViewModel.CalculationDetails
{
    public class CalculationDetailsDesignGraphCardViewModel : RectangularDesignGraphCardViewModel, ICalculationDetailsDesignGraphCardViewModel
    {
        public CalculationDetailsDesignGraphCardViewModel(IConcreteCalcDetailedResultsViewModel detailedResults, IRectangularAsideDrawRenderer asideDrawRendererSls, IRectangularAsideDrawRenderer asideDrawRendererUls,
            IGraphWithTableViewModel asideDrawSls, IGraphWithTableViewModel asideDrawUls, IGraphWithTableViewModel strainChartUls, IGraphWithTableViewModel strainChartSls, IScageFile scageFile)
            : base(detailedResults, asideDrawRendererSls, asideDrawRendererUls, asideDrawSls, asideDrawUls, strainChartUls, strainChartSls, scageFile)
        {
        }

        /// <summary>
        /// Tells the shared base card that it is running in the calculation-details context rather
        /// than as the calculator.
        /// </summary>
        protected override bool IsCalculator => false;

        /// <summary>
        /// Resolves the messenger from the service locator on every call and sends a fresh message,
        /// so listeners rebuild the calculation-details data.
        /// </summary>
        public override void Notify()
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculationDetailsMessage());
        }

        /// <summary>
        /// Looked up on every access, so the legends always follow whichever case is current rather
        /// than the one active at construction.
        /// </summary>
        IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;

        public override string LeftLegend => Project.Phasage.PhasageParameters.LeftLegendOfGraph;
        public override string RightLegend => Project.Phasage.PhasageParameters.RightLegendOfGraph;

        bool _enableSlsGraphs;
        /// <summary>
        /// The setter always raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        public override bool EnableSlsGraphs
        {
            get => _enableSlsGraphs;
            set 
            { 
                _enableSlsGraphs = value;
                OnPropertyChanged(nameof(EnableSlsGraphs));
            }
        }

        bool _enableUlsGraphs;
        public override bool EnableUlsGraphs
        {
            get => _enableUlsGraphs;
            set
            {
                _enableUlsGraphs = value;
                OnPropertyChanged(nameof(EnableUlsGraphs));
            }
        }

        public override void Refresh(ISectionResults results, ScageBusinessLibrary.CalcParameters.ICalculationParameters calcParameters, ScageBusinessLibrary.Wall.ISectionCalculationParameters designParameters)
        {
            // The base refresh runs first, so the selection fix below applies to state the base
            // has just set.
            base.Refresh(results, calcParameters, designParameters);

            // Example: the card shows ULS and the new parameters are SLS only, so it switches to
            // SLS; the reverse case switches to ULS. With Sls_Uls the selection is left as it was.
            if (_showElsElu == EnumSlsUls.Uls && designParameters.LimitState == ScageBusinessLibrary.Phasage.EnumLimitState.Sls)
            {
                _showElsElu = EnumSlsUls.Sls;
            }
            else if (_showElsElu == EnumSlsUls.Sls && designParameters.LimitState == ScageBusinessLibrary.Phasage.EnumLimitState.Uls)
            {
                _showElsElu = EnumSlsUls.Uls;
            }

            // Sls_Uls enables both graph sets; a single limit state enables only its own.
            EnableSlsGraphs = designParameters.LimitState == ScageBusinessLibrary.Phasage.EnumLimitState.Sls || designParameters.LimitState == ScageBusinessLibrary.Phasage.EnumLimitState.Sls_Uls;
            EnableUlsGraphs = designParameters.LimitState == ScageBusinessLibrary.Phasage.EnumLimitState.Uls || designParameters.LimitState == ScageBusinessLibrary.Phasage.EnumLimitState.Sls_Uls;

            // The selection field is assigned directly above, bypassing any notification, so IsUls
            // must be announced here for bound views to update.
            OnPropertyChanged(nameof(IsUls));
            OnPropertyChanged(nameof(EnableSlsGraphs));
            OnPropertyChanged(nameof(EnableUlsGraphs));
        }
    }
}
