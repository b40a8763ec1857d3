namespace ViewModels.ViewModel.Cage;

using System.Collections.ObjectModel;

using ScageBusinessLibrary;
using ScageBusinessLibrary.RectangularCage;

using SydeNo.ModelUtils;
using SydeNo.ViewModels;

using UnitsNet;

using ViewModels.Shared;

/// <summary>
/// Interface du cross tie view model.
/// </summary>
public interface ICrossTieViewModel : IDataViewModelBased, IUndoableDataVm<IScageFile>
{
    /// <summary>
    /// Width.
    /// </summary>
    public Length Width { get; }

    /// <summary>
    /// AvailableSection.
    /// </summary>
    public Area AvailableSection { get; }

    /// <summary>
    /// Type de barres.
    /// </summary>
    public string? BarType { get; set; }

    /// <summary>
    /// Length unit.
    /// </summary>
    public string LengthUnit { get; }

    /// <summary>
    /// Area unit.
    /// </summary>
    public string AreaUnit { get; }

    /// <summary>
    /// Foldings.
    /// </summary>
    public ObservableCollection<string> Foldings { get; set; }

    /// <summary>
    /// CrossTie.
    /// </summary>
    public ICrossTie CrossTie { get; }

    /// <summary>
    /// Folding.
    /// </summary>
    public string? Folding { get; set; }

    /// <summary>
    /// Position code.
    /// </summary>
    public string? PositionCode { get; set; }

    /// <summary>
    /// Refresh the results.
    /// </summary>
    void RefreshResults();
}
