/*
 * Contract for the SLS check card of a cage result, exposing four check charts, the situation
 * being checked with its localized text, and a settable SLS envelope selection handler.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.ViewModel.SlsChecks
{
   public interface ICageChecksViewModel : Cards.ICard, IAbstractCageResultViewModel
   {
      IGraphWithTableViewModel SteelStressCheckChart { get; }
      IGraphWithTableViewModel ConcreteStressCheckChart { get; }
      IGraphWithTableViewModel CrackOpeningCheckChart { get; }
      IGraphWithTableViewModel AllowableMomentChart { get; }
      EnumSlsSituation Situation { get; }
      string SituationLocalizedText { get; }
      ISlsEnvelopesSelectionHandlerViewModel EnvelopeSelectionHandler { get; set; }
      bool IsCrackOpeningVisible { get; }
      /// <summary>
      /// Read-only here, unlike the settable ShowGraphTable on the phase-envelope tab contract.
      /// </summary>
      EnumGraphTable ShowGraphTable { get; }
   }
}
