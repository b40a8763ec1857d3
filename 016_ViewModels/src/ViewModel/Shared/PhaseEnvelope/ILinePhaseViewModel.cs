/*
 * Contract for one phase row with a number, name, display color and bending mode over an
 * underlying phase object.
 */
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary.Phasage;
using System.Windows.Media;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope
{
   public interface ILinePhaseViewModel : IDataViewModelBased
   {
      int Number { get; set; }
      string Name { get; set; }
      Color Color { get; set; }
      EnumBendingMode BendingMode { get; set; }
      IPhase Phase { get; }
      /// <summary>
      /// The command parameter is the envelope row that this phase is to be assigned to.
      /// </summary>
      RelayCommand<ILineEnvelopeViewModel> AssignEnvelopeCommand { get; }
   }
}
