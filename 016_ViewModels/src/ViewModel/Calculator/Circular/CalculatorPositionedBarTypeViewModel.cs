/*
 * Handles one positioned bar-type line inside a calculator circular cage. In the constructor the
 * observable bar is rebuilt so that its edits go through Notify, which broadcasts a
 * DataChangedCalculatorMessage. Its validator uses the project infos, the calculator's calculation
 * parameters and, through a lambda, the design parameters' minimal distance to the wall.
 * ManagedDispose disposes the observable bar when it is disposable.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Wall;
using ViewModels.Messages;
using ObservablePositionedBarType = ViewModels.ObservableModels.CircularCage.ObservablePositionedBarType;
using PositionedBarTypeViewModel = ViewModels.ViewModel.CircularCage.PositionedBarTypeViewModel;
using ValidatablePositionedBarType = Providers.Validation.ModelValidation.CircularCage.ValidatablePositionedBarType;
using IValidatablePositionedBarType = Providers.Validation.ModelValidation.CircularCage.IValidatablePositionedBarType;

namespace ViewModels.ViewModel.Calculator.Circular
{
    [SuppressMessage("ReSharper", "RedundantUsingDirective")]
    public class CalculatorPositionedBarTypeViewModel : PositionedBarTypeViewModel, ICalculatorPositionedBarTypeViewModel
    {
          private readonly ICircularDesignParameters _designParameters;

        public CalculatorPositionedBarTypeViewModel(int lineNb,IPositionedBarType bar, ICircularDesignParameters designParameters , IScageFile context) : base(lineNb, bar, context)
        {
            // Stored before GetValidatable is called on the next line, because the validator's
            // lambda reads this field.
            _designParameters = designParameters;
            // Replaces _bar so that change notification and validation use the calculator versions
            // defined in this class.
            _bar = new ObservablePositionedBarType(bar,
                Notify, GetValidatable());
        }
        protected override IValidatablePositionedBarType GetValidatable()
        {
            // The minimal distance goes in as a lambda, so the validator reads the current value
            // whenever it checks.
            return new ValidatablePositionedBarType(_modelBar,
            _context.ProjectInfos, _context.ReinforcedConcreteCalculator.CalculationParameters,
            () => _designParameters.MinimalDistanceWithWall);
        }

        protected override void Notify()
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage());
        }

        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            // Disposed only when the observable implementation supports it.
            if (_bar is IDisposable d)
                d.Dispose();
        }
    }
}
