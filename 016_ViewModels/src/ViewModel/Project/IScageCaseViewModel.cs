/*
 * Declares one case as shown in the manager: the wrapped case, its rectangular and circular
 * observable geometries, name, description, favourite and current state, work width with its
 * choices, and commands to switch between circular and rectangular.
 */
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ObservableModels;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ViewModels.ViewModel.Project
{
    public interface IScageCaseViewModel : IUndoableDataVm<IScageFile>
    {
        IScageCase Case { get; }
        IObservableRectangularSectionGeometry RectangularGeometry { get; }
        IObservableCircularSectionGeometry CircularGeometry { get; }
        string Name { get; set; }
        string Description { get; set; }
        WallSectionType SectionType { get; }
        bool IsRectangular { get; }
        bool IsFavorite { get; set; }
        IScageProject ScageProject { get; set; }
        /// <summary>
        /// Read-only here, while IsFavorite can be set; the manager's SetCurrent command takes this
        /// view model as its argument.
        /// </summary>
        bool IsCurrent { get; }
        EnumWorkWidth WorkWidth { get; set; }
        ObservableCollection<EnumWorkWidth> WorkWidths { get; }
        ICommand ChangeToCircularCommand { get; }
        ICommand ChangeToRectangularCommand { get; }
    }
}
