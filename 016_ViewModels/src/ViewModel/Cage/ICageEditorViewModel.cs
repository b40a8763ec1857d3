using System.Collections.ObjectModel;

using CommunityToolkit.Mvvm.Input;

using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;

using SydeNo.ModelUtils;
using SydeNo.ViewModels;

using ViewModels.Shared;
using ViewModels.ViewModel.Cards;

namespace ViewModels.ViewModel.Cage;

/// <summary>
/// Interface du cage editor.
/// </summary>
public interface ICageEditorViewModel : ICard, IDataViewModelBased
{
    /// <summary>
    /// Have to display impasse error.
    /// </summary>
    public bool IsValid { get; }

    /// <summary>
    /// Elements items.
    /// </summary>
    public ObservableCollection<ICageElementEditorViewModel> CageElementItems { get; }

    /// <summary>
    /// Current cage element editor view model.
    /// </summary>
    public ICageElementEditorViewModel? CurrentCageElementEditorViewModel { get; set; }

    /// <summary>
    /// Length unit.
    /// </summary>
    public string LengthUnit { get; }

    /// <summary>
    /// Mass unit.
    /// </summary>
    public string MassUnit { get; }

    /// <summary>
    /// Ratio acier-béton.
    /// </summary>
    public string SteelConcreteRatio { get; }

    /// <summary>
    /// Côtés a afficher.
    /// </summary>
    public string LeftSideToDisplay { get; }

    /// <summary>
    /// Côtés a afficher.
    /// </summary>
    public string RightSideToDisplay { get; }

    /// <summary>
    /// Colonnes de bétonnages.
    /// </summary>
    public ObservableCollection<ConcretingColumnViewModel> ConcretingColumnItems { get; }

    /// <summary>
    /// AddConcretingColumnCommand.
    /// </summary>
    public RelayCommand AddConcretingColumnCommand { get; }

    /// <summary>
    /// RemoveConcretingColumn.
    /// </summary>
    public RelayCommand<ConcretingColumnViewModel> RemoveConcretingColumn { get; }

    /// <summary>
    /// AddElementCommand.
    /// </summary>
    public RelayCommand AddElementCommand { get; }

    /// <summary>
    /// SelectElement.
    /// </summary>
    public RelayCommand<ICageElementEditorViewModel> SelectElement { get; }

    /// <summary>
    /// RemoveElement.
    /// </summary>
    public RelayCommand<ICageElementEditorViewModel> RemoveElement { get; }

    /// <summary>
    /// CloneElement.
    /// </summary>
    public RelayCommand<ICageElementEditorViewModel> CloneElement { get; }

    /// <summary>
    /// ShowHelpPageCommand.
    /// </summary>
    RelayCommand<string> ShowHelpPageCommand { get; }

    /// <summary>
    /// SaveIcon.
    /// </summary>
    public string SaveIcon { get; }

    /// <summary>
    /// RefreshResults.
    /// </summary>
    void RefreshResults();

    /// <summary>
    /// SetCurrentElement.
    /// </summary>
    /// <param name="cageElementItem">Cage element item.</param>
    void SetCurrentElement(ICageElementEditorViewModel cageElementItem);

    /// <summary>
    /// Refresh the results CalculatedXXX prorperties.
    /// </summary>
    void RefreshCalculated();
}
