using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
    /// <summary>
    /// Geometry card of the section calculator.
    /// </summary>
    public interface IGeometryEditorCalculatorViewModel : IGeometryEditorViewModel, IUndoableDataVm<IScageFile>
    {
    }
}
