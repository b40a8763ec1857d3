using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
    /// <summary>
    /// National annex card of the section calculator.
    /// </summary>
    public interface IStandardAnnexCalculatorViewModel : IStandardAnnexViewModel, IUndoableDataVm<IScageFile>
    {
    }
}
