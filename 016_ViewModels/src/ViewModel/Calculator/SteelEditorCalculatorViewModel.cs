/*
 * Adapts the shared steel editor to the calculator. Steel data is read from the calculator's wall
 * material on every access, and Notify broadcasts a DataChangedCalculatorMessage after edits.
 */
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;
using Unity;
using ViewModels.Messages;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
    public class SteelEditorCalculatorViewModel : SteelEditorViewModel, ISteelEditorCalculatorViewModel
    {
        [InjectionConstructor]
        public SteelEditorCalculatorViewModel(IScageFile scageFile) : base(scageFile)
        {
        }

        protected override ISteel Steel => _context.ReinforcedConcreteCalculator.WallMaterial.Steel;
        /// <summary>
        /// True only when the calculator's wall material has the Eurocode annex value; any other
        /// annex gives false.
        /// </summary>
        public override bool IsStandardAnnexFrench => _context.ReinforcedConcreteCalculator.WallMaterial.StandardAnnex == ScageBusinessLibrary.Shared.StandardAnnexEnum.Eurocode;


        #region Methods

        public override void Notify()
        {
            Messenger.Send(new DataChangedCalculatorMessage());
        }
        #endregion
    }
}
