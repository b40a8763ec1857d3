using System.Collections.ObjectModel;

using CommunityToolkit.Mvvm.Input;

using Common;

using ScageBusinessLibrary;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;

using SydeNo.InteractiveDrawing.Utils;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;

using UnitsNet;

using ViewModels.Shared;
using ViewModels.ViewModel.Cards;

namespace ViewModels.ViewModel.Cage;

/// <summary>
/// Interface du cage element editor view model.
/// </summary>
public interface ICageElementEditorViewModel : IDataViewModelBased, ICard, IValidationReport, IUndoableDataVm<IScageFile>
{
    /// <summary>
    /// Height.
    /// </summary>
    public Length Height { get; }

    /// <summary>
    /// TotalMass.
    /// </summary>
    public Mass TotalMass { get; }

    /// <summary>
    /// Selected state.
    /// </summary>
    public bool IsSelected { get; }

    /// <summary>
    /// Number.
    /// </summary>
    public int Number { get; }

    /// <summary>
    /// Element.
    /// </summary>
    public IRectangularCageElement Element { get; }

    /// <summary>
    /// Refreshes the selection.
    /// </summary>
    void RefreshSelection();

    /// <summary>
    /// Refreshes the results.
    /// </summary>
    void RefreshResults();

    /// <summary>
    /// RefreshValidityIndicator.
    /// </summary>
    void RefreshValidityIndicators();

    /// <summary>
    /// LongitudinalBarsItems.
    /// </summary>
    public RangeObservableCollection<ILongitudinalBarViewModel> LongitudinalBars { get; }

    /// <summary>
    /// CurrentLongitudinalBar.
    /// </summary>
    public ILongitudinalBarViewModel? CurrentLongitudinalBar { get; set; }

    /// <summary>
    /// AddLongitudinalBarCommand.
    /// </summary>
    public RelayCommand AddLongitudinalBarCommand { get; }

    /// <summary>
    /// RemoveLongitudinalBar.
    /// </summary>
    public RelayCommand<ILongitudinalBarViewModel> RemoveLongitudinalBar { get; }

    /// <summary>
    /// CloneLongitudinalBar.
    /// </summary>
    public RelayCommand<ILongitudinalBarViewModel> CloneLongitudinalBar { get; }

    /// <summary>
    ///LongitudinalBarsCount.
    /// </summary>
    public string LongitudinalBarsCount { get; }

    /// <summary>
    /// TransversalZonesItems.
    /// </summary>
    public RangeObservableCollection<ITransversalZoneViewModel> TransversalZones { get; }

    /// <summary>
    /// CurrentTransversalZone.
    /// </summary>
    public ITransversalZoneViewModel? CurrentTransversalZone { get; set; }

    /// <summary>
    /// AddTransversalZoneCommand.
    /// </summary>
    public RelayCommand AddTransversalZoneCommand { get; }

    /// <summary>
    /// RemoveTransversalZone.
    /// </summary>
    public RelayCommand<ITransversalZoneViewModel> RemoveTransversalZone { get; }

    /// <summary>
    /// CloneTransversalZone.
    /// </summary>
    public RelayCommand<ITransversalZoneViewModel> CloneTransversalZone { get; }

    /// <summary>
    ///TransversalZonesCount.
    /// </summary>
    public string TransversalZonesCount { get; }

    /// <summary>
    /// Add a personnalized level.
    /// </summary>
    /// <param name="level">Level to add.</param>
    void AddPersonnalizedLevel(Length level);

    /// <summary>
    /// List des types de section.
    /// </summary>
    public ObservableCollection<EnumSectionZone> SectionList { get; }

    /// <summary>
    /// Have to show personnalized levels.
    /// </summary>
    public bool ShowPersonnalizedLevel { get; }

    /// <summary>
    /// Get the personnalized levels.
    /// </summary>
    public ObservableCollection<string> PersonnalizedLevels { get; }

    /// <summary>
    /// SelectedPersonnalizedLevelIndex.
    /// </summary>
    int SelectedPersonnalizedLevelIndex { get; set; }

    /// <summary>
    /// RemoveLevel.
    /// </summary>
    public RelayCommand RemoveLevel { get; }

    /// <summary>
    /// Drawing service.
    /// </summary>
    public IDrawingService DrawingService { get; }

    /// <summary>
    /// CurrentSection.
    /// </summary>
    public EnumSectionZone CurrentSection { get; set; }

    /// <summary>
    /// Refresh drawing.
    /// </summary>
    /// <param name="scale">Scale.</param>
    void RefreshDrawing(IScalingParameters scale);
}
