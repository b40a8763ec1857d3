using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
    /// <summary>
    /// Concrete card of the section calculator.
    /// </summary>
    public interface IConcreteEditorCalculatorViewModel : IConcreteEditorViewModel, IUndoableDataVm<IScageFile>
    {
    }
}
