using System.Windows.Input;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator.Circular;

/// <summary>
/// Design lines card of the circular section calculator.
/// </summary>
public interface ICalculatorCircularDesignViewModel : IDesignViewModel<ICircularDesignParameters, ICircularLineDesignViewModel>, IUndoableDataVm<IScageFile>
{
    ICommand DuplicateLineCommand { get; }
}
