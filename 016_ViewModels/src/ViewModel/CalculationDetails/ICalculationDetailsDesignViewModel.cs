using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared.Rectangular;

namespace ViewModels.ViewModel.CalculationDetails
{
    /// <summary>
    /// Design lines card of the calculation details page.
    /// </summary>
    public interface ICalculationDetailsDesignViewModel : IRectangularDesignViewModel, IUndoableDataVm<IScageFile>
    {
    }
}
