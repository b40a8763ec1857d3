/*
 * Specializes the design card to section calculation parameters and rectangular lines, and adds a
 * read-only flag with its negation.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Data;

namespace ViewModels.ViewModel.Shared.Rectangular
{
   public interface IRectangularDesignViewModel : IDesignViewModel<ISectionCalculationParameters, IRectangularLineDesignViewModel>
   {
      bool IsReadOnly { get; set; }
      bool IsNotReadOnly { get; }
   }
}
