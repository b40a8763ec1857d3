/*
 * Points the shared geometry editor at the reinforced concrete calculator's calculation
 * parameters. Notifications go out as a calculator data-changed message through the messenger,
 * which is fetched from the service locator on each call.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
	public class GeometryEditorCalculatorViewModel : GeometryEditorViewModel, IGeometryEditorCalculatorViewModel
	{
		[Unity.InjectionConstructor]
		public GeometryEditorCalculatorViewModel(IScageFile scageFile) : base(scageFile)
		{
		}

		protected override ICalculationParameters Parameters => _context.ReinforcedConcreteCalculator.CalculationParameters;

		protected override void Notify()
			=> ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage());
	}
}
