/*
 * Contract for the footer with license details and a customer image. License number, customer name
 * and expiration date are read-only here, while the image URL can be set and has its own command.
 */
using CommunityToolkit.Mvvm.Input;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Shared
{
   public interface IFooterViewModel
   {
      void SetProtectionProvider(IProtectionProvider provider);

      RelayCommand ChangeCustormerImageCommand { get; }

      string CustomerImageUrl 
      { 
         get; 
         set; 
      }

      public string LicenseNumber 
      { 
         get; 
      }

      public string CustomerName 
      { 
         get; 
      }

      public string ExpirationDate 
      { 
         get; 
      }
   }
}
