namespace ViewModels.ViewModel.Cage;

using DynamicData.Binding;

using ScageBusinessLibrary;
using ScageBusinessLibrary.RectangularCage;

using SydeNo.ModelUtils;
using SydeNo.ViewModels;

using UnitsNet;

using ViewModels.Shared;

/// <summary>
/// View model of the hoop
/// </summary>
public interface IHoopViewModel : IDataViewModelBased, IUndoableDataVm<IScageFile>
{
    /// <summary>
    /// Width.
    /// </summary>
    public Length Width { get; }

    /// <summary>
    /// Height.
    /// </summary>
    public Length Height { get; }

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
    public ObservableCollectionExtended<string> Foldings { get; }

    /// <summary>
    /// Hoop.
    /// </summary>
    public IHoop Hoop { get; }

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
