/*
 * Adapts the shared concrete editor to the reinforced concrete calculator. The inherited editing
 * logic works on the calculator's wall material, and each notification is sent through the
 * messenger as a calculator data-changed message.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
	public class ConcreteEditorCalculatorViewModel : ConcreteEditorViewModel, IConcreteEditorCalculatorViewModel
	{
		[Unity.InjectionConstructor]
		public ConcreteEditorCalculatorViewModel(IScageFile scageFile) : base(scageFile)
		{
		}

		protected override IWallMaterial Source => _context.ReinforcedConcreteCalculator.WallMaterial;
		/// <summary>
		/// True only when the calculator wall material's standard annex equals the Eurocode enum
		/// value.
		/// </summary>
		public override bool IsStandardAnnexFrench => _context.ReinforcedConcreteCalculator.WallMaterial.StandardAnnex == StandardAnnexEnum.Eurocode;

		protected override void Notify()
			=> ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage());
	}
}
