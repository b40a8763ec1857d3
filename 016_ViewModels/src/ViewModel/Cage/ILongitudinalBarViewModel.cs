using ScageBusinessLibrary;
using ScageBusinessLibrary.RectangularCage;

using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

using ViewModels.Shared;

namespace ViewModels.ViewModel.Cage;

/// <summary>
/// Interface du line bar view model.
/// </summary>
public interface ILongitudinalBarViewModel : IDataViewModelBased, IValidationReport, IUndoableDataVm<IScageFile>
{
    /// <summary>
    /// Position du haut.
    /// </summary>
    public IObservableProperty<Length> Ztop { get; }

    /// <summary>
    /// Position du bas.
    /// </summary>
    public IObservableProperty<Length> Zbottom { get; }

    /// <summary>
    /// Left / right.
    /// </summary>
    public ScageBusinessLibrary.Shared.EnumSide Side { get; }

    /// <summary>
    /// AvailableSection.
    /// </summary>
    public Area AvailableSection { get; }

    /// <summary>
    /// Height.
    /// </summary>
    public Length Height { get; }

    /// <summary>
    /// Bars Count.
    /// </summary>
    public int BarCount { get; }

    /// <summary>
    /// Position code.
    /// </summary>
    public string? PositionCode { get; set; }

    /// <summary>
    /// Type de barres.
    /// </summary>
    public string? BarType { get; set; }

    /// <summary>
    /// Length unit.
    /// </summary>
    public string LengthUnit { get; }

    /// <summary>
    /// LongitudinalBar.
    /// </summary>
    public IRectangularLongitudinalBar LongitudinalBar { get; }

    /// <summary>
    /// Refresh the results.
    /// </summary>
    void RefreshResults();
}
