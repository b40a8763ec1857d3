using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
    /// <summary>
    /// Steel card of the section calculator.
    /// </summary>
    public interface ISteelEditorCalculatorViewModel : ISteelEditorViewModel, IUndoableDataVm<IScageFile>
    {
    }
}
