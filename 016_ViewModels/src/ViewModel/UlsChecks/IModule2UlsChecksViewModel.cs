/*
 * Contract for a result container whose only added member is the ULS check card.
 */
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.Shared;

namespace ViewModels.ViewModel.UlsChecks
{
   public interface IModule2UlsChecksViewModel : ViewModel.Shared.IContainsResultViewModel
   {
      ICageUlsChecksViewModel CageUlsChecksViewModel { get; }
   }
}
