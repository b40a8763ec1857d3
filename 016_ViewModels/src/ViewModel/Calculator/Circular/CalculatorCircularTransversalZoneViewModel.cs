/*
 * Adapts the circular transversal zone editor to the calculator. It wraps the zone in an
 * observable model with its own validator, and it reports every change as a
 * DataChangedCalculatorMessage on the shared messenger. It does not act on the change locally.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ViewModels.Messages;
using ViewModels.ObservableModels.CircularCage;
using ValidatableCircularTransversalZone = Providers.Validation.ModelValidation.CircularCage.ValidatableCircularTransversalZone;
using CircularTransversalZoneViewModel = ViewModels.ViewModel.CircularCage.CircularTransversalZoneViewModel;

namespace ViewModels.ViewModel.Calculator.Circular
{
    public class CalculatorCircularTransversalZoneViewModel : CircularTransversalZoneViewModel,
        ICalculatorCircularTransversalZoneViewModel
    {
        public CalculatorCircularTransversalZoneViewModel(ICircularTransversalZone zone, IScageFile context) : base(zone, context)
        {
        }

        protected override void CreateObservableZone()
        {
            // The observable zone calls Notify on each edit. Its validator gets only the zone and
            // a callback that always returns false.
            _transversalZone =
                new ObservableCircularTransversalZone(TransversalZone, Notify,
                    new ValidatableCircularTransversalZone(TransversalZone, () => false));
        }

        protected override void Notify()
        {
            // Sends the change to the messenger from the service locator so that calculator
            // listeners can react.
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage());
        }
    }
}
