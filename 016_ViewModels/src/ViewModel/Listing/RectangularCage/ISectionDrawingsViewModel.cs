/*
 * Declares the section-drawing panel. Its observable list of levels grows through AddLevel or
 * AddLevelCommand and shrinks through RemoveLevelCommand. NewLevel and SelectedLevel are nullable,
 * so either can hold no level.
 */
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary;
using Providers.DrawingService;
using System.Collections.ObjectModel;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.ViewModels;
using UnitsNet;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing.RectangularCage
{
    public interface ISectionDrawingsViewModel : IUndoableDataVm<IScageFile>
    {
        ObservableCollection<Length> Levels { get; }
        Length? NewLevel { get; set; }
        Length? SelectedLevel { get; set; }
        RelayCommand AddLevelCommand { get; }
        RelayCommand<Length?> RemoveLevelCommand { get; }
        IDrawingService DrawingService { get; }
        bool ShowEmptyLevelsMessage { get; }
        EnumUnitSystem UnitSystem { get; }
        string LengthUnit { get; }

        /// <summary>
        /// Takes a non-nullable Length, unlike the nullable level properties and the parameter of
        /// RemoveLevelCommand.
        /// </summary>
        void AddLevel(Length level);
    }
}
