/*
 * Backs the calculation-details design editor with the rectangular design base, computing against
 * the current case's cross-sections calculator. Each design line it creates receives a callback to
 * Notify, so an edit on any line sends a DataChangedCalculationDetailsMessage. The line view
 * models take their legends from the current case's phasing parameters. They show SLS or ULS
 * inputs according to the line's limit state.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using System;
using ViewModels.Messages;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Shared.Rectangular;
using Unity;

namespace ViewModels.ViewModel.CalculationDetails
{
    public class CalculationDetailsDesignViewModel : RectangularDesignViewModel, ICalculationDetailsDesignViewModel
    {
        [InjectionConstructor]
        public CalculationDetailsDesignViewModel(IScageFile scageFile) : base(scageFile)
        {
        }

        /// <summary>
        /// Resolved from the current case on each access, so a case switch changes the calculator
        /// used by later calls.
        /// </summary>
        protected override IReinforcedConcreteCalculator Calculator => _context.ProjectCaseManager.CurrentCase.ScageProject.CrossSectionsCalculator;

        public override void Notify()
        {
            // Each line's change callback routes here, so every line edit ends in this message.
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculationDetailsMessage());
        }

        protected override IRectangularLineDesignViewModel CreateLineDesign(ISectionCalculationParameters fromParams)
        {
            // The line number is the current count plus one. With two existing lines, the new one
            // is numbered 3. The parent's UndoRootValue is handed on, so the line's changes are
            // recorded under the same undo root.
            return new CalculationDetailsLineDesignViewModel(DesignLines.Count + 1, _context, Calculator.CalculationParameters.RectangularSectionGeometry, fromParams, () => Notify()) { UndoRootValue = UndoRootValue };
        }
    }

    public class CalculationDetailsLineDesignViewModel : RectangularLineDesignViewModel, ICalculationDetailsLineDesignViewModel
    {
        public CalculationDetailsLineDesignViewModel(int lineNb, IScageFile scageFile, IRectangularSectionGeometry geometry, ISectionCalculationParameters param, Action onChanged) : base(lineNb, scageFile, geometry, param, onChanged) { }

        public override string LeftDescription => _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.PhasageParameters.LeftLegendOfGraph;
        public override string RightDescription => _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.PhasageParameters.RightLegendOfGraph;

        /// <summary>
        /// Sls_Uls shows both the SLS and ULS inputs; a single limit state shows only its own.
        /// </summary>
        public override bool ShowSls => DesignParameters.LimitState == EnumLimitState.Sls || DesignParameters.LimitState == EnumLimitState.Sls_Uls;
        public override bool ShowUls => DesignParameters.LimitState == EnumLimitState.Uls || DesignParameters.LimitState == EnumLimitState.Sls_Uls;

    }
}
