namespace ViewModels.ViewModel.CalculationDetails;

using ScageBusinessLibrary;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;

using ViewModels.ViewModel.Data;

/// <summary>
/// Interface du calculation details line design view model.
/// </summary>
public interface ICalculationDetailsLineDesignViewModel : IRectangularLineDesignViewModel, IPolygonLineDesignViewModel
{
    /// <summary>
    /// If sls is to be shown.
    /// </summary>
    public bool ShowSls { get; }

    /// <summary>
    /// If uls is to be shown.
    /// </summary>
    public bool ShowUls { get; }
}
