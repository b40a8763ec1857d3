namespace ViewModels.ViewModel.Cage;

using System.Collections.ObjectModel;

using CommunityToolkit.Mvvm.Input;

using DynamicData.Binding;

using ScageBusinessLibrary;
using ScageBusinessLibrary.RectangularCage;

using SydeNo.ModelUtils;
using SydeNo.ViewModels;

using UnitsNet;

using ViewModels.Shared;

/// <summary>
/// Interface du transversal zone view model.
/// </summary>
public interface ITransversalZoneViewModel : IDataViewModelBased, IValidationReport, IUndoableDataVm<IScageFile>
{
    /// <summary>
    /// Height.
    /// </summary>
    public Length Height { get; }

    /// <summary>
    /// Length unit.
    /// </summary>
    public string LengthUnit { get; }

    /// <summary>
    /// TransversalZone.
    /// </summary>
    public IRectangularTransversalZone TransversalZone { get; }

    /// <summary>
    /// Hoop view models of this zone; each is an undoable data view model.
    /// </summary>
    public ObservableCollection<IHoopViewModel> HoopItems { get; }

    /// <summary>
    /// Overlapping hoops, held apart from plain hoops and removed by their own command.
    /// </summary>
    public ObservableCollection<IHoopViewModel> OverlappingHoopItems { get; }

    public ObservableCollection<IStirrupViewModel> StirrupItems { get; }

    public ObservableCollection<ICrossTieViewModel> CrossTieItems { get; }

    /// <summary>
    /// Takes the stirrup view model to drop from the stirrup items.
    /// </summary>
    public RelayCommand<IStirrupViewModel> RemoveStirrupCommand { get; }

    /// <summary>
    /// Takes the cross tie view model to drop from the cross tie items.
    /// </summary>
    public RelayCommand<ICrossTieViewModel> RemoveCrossTieCommand { get; }

    /// <summary>
    /// Removes only from the overlapping hoop items, not from the plain hoop items.
    /// </summary>
    public RelayCommand<IHoopViewModel> RemoveOverlappingHoopCommand { get; }

    public RelayCommand<IHoopViewModel> RemoveHoopCommand { get; }

    /// <summary>
    /// Command form of adding an overlapping hoop.
    /// </summary>
    public RelayCommand AddOverlappingHoopCommand { get; }

    public RelayCommand AddHoopCommand { get; }

    public RelayCommand AddStirrupCommand { get; }

    public RelayCommand AddCrossTieCommand { get; }

    /// <summary>
    /// Number of levels in this zone, as text for display.
    /// </summary>
    public string LevelsCountText { get; }

    /// <summary>
    /// Add a overlapping hoop.
    /// </summary>
    void AddOverlappingHoop();

    /// <summary>
    /// Ajoute un nouveau cadre.
    /// </summary>
    void AddHoop();

    /// <summary>
    /// Add a stirrup.
    /// </summary>
    void AddStirrup();

    /// <summary>
    /// Add a hairpin.
    /// </summary>
    void AddCrossTie();

    /// <summary>
    /// Refresh the results.
    /// </summary>
    void RefreshResults();
}
