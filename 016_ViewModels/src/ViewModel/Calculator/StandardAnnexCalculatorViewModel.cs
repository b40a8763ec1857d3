/*
 * Adapts the shared standard-annex editor to the calculator. The base class edits the calculator's
 * wall material, and Notify broadcasts a DataChangedCalculatorMessage.
 */
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;
using ViewModels.Messages;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
    public class StandardAnnexCalculatorViewModel : StandardAnnexViewModel, IStandardAnnexCalculatorViewModel
    {
        public StandardAnnexCalculatorViewModel(IScageFile scageFile) : base(scageFile)
        {
            // Le message DataChangedCalculatorMessage est envoyé par les propriétés de standard annex
        }


        /// <summary>
        /// Evaluated on each access, so it follows whatever wall material the calculator holds at
        /// that moment.
        /// </summary>
        protected override IWallMaterial WallMaterial { get => _context.ReinforcedConcreteCalculator.WallMaterial; }

        protected override void Notify()
        {
            Messenger.Send(new DataChangedCalculatorMessage());
        }
    }
}
