/*
 * Contract for a card that offers a choice of standard annex, holding the list of available
 * annexes and the one currently selected.
 */
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System.Collections.ObjectModel;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Shared
{
   public interface IStandardAnnexViewModel : IDataViewModelBased, Cards.ICard
   {
      ObservableCollection<StandardAnnexEnum> StandardAnnexes { get; }

      StandardAnnexEnum SelectedStandardAnnex { get; set; }

   }
}
