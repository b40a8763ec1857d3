/*
 * Contract for one graph visibility entry: its graph type, whether it is shown, and its label.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.Shared
{
    public interface IGraphVisibilityViewModel : IUndoableDataVm<IScageFile>
    {
        EnumGraph GraphType { get; set; }

        bool IsVisible { get; set; }

        string Label { get; set; }
    }
}
