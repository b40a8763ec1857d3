/*
 * Ties the shared rectangular design editor to the calculator's reinforced concrete model. The
 * base class reads the section through Calculator. Changes are announced with a
 * DataChangedCalculatorMessage, either from Notify or from the callback given to each new design
 * line.
 */
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;
using Unity;
using ViewModels.Messages;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.Rectangular;

namespace ViewModels.ViewModel.Calculator.Rectangular
{
    public class CalculatorRectangularDesignViewModel : RectangularDesignViewModel, ICalculatorRectangularDesignViewModel
    {
        [InjectionConstructor]
        public CalculatorRectangularDesignViewModel(IScageFile scageFile) : base(scageFile)
        {
        }

        protected override IReinforcedConcreteCalculator Calculator => _context.ReinforcedConcreteCalculator;

        #region Methods
        public override void Notify()
        {
            Messenger.Send(new DataChangedCalculatorMessage());
        }

        /// <summary>
        /// The new line is numbered one past the current count, so with two lines it gets 3. Its
        /// change callback stays silent while this view model is read-only, and it is given the
        /// parent's undo root value.
        /// </summary>
        protected override IRectangularLineDesignViewModel CreateLineDesign(ISectionCalculationParameters? fromParams)
        {
            CalculatorRectangularLineDesignViewModel vm = new(DesignLines.Count + 1, _context, Calculator.CalculationParameters.RectangularSectionGeometry, fromParams,
                ()=>
                {
                    if (!IsReadOnly) Messenger.Send(new DataChangedCalculatorMessage());
                })
            {
                UndoRootValue = base.UndoRootValue
            };
            return vm;
        } 
        #endregion
    }
}
