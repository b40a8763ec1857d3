/*
 * Contract for one envelope row that wraps an envelope object. It has an editable number, name and
 * situations, the related phases with one selected, separate graph results per limit state, and
 * its zone lines.
 */
using Common;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using SydeNo.ValidatableObjects;
using ViewModels.ObservableModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope
{
   public interface ILineEnvelopeViewModel : IDataViewModelBased
   {
      int Number { get; set; }
      string Name { get; set; }
      EnumUlsSituation UlsSituation { get; set; }
      EnumSlsSituation SlsSituation { get; set; }
      RangeObservableCollection<ILinePhaseViewModel> RelatedPhases { get; }
      ILinePhaseViewModel SelectedPhase { get; set; }
      IEnvelope Envelope { get; }
      /// <summary>
      /// Both results are settable, so computed graph results are stored back on the row rather
      /// than derived from it.
      /// </summary>
      EnvelopeGraphResult ResultsUls { get; set; }
      EnvelopeGraphResult ResultsSls { get; set; }
      RangeObservableCollection<ILineSigmaSlsZoneViewModel> LineSigmaSlsZones { get; }
      void ResetPhaseSelection();
   }
}
