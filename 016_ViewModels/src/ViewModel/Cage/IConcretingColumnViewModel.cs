namespace ViewModels.ViewModel.Cage;

using ScageBusinessLibrary;

using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

using ViewModels.Shared;

/// <summary>
/// Interface du concreting column view model.
/// </summary>
public interface IConcretingColumnViewModel : IDataViewModelBased, IUndoableDataVm<IScageFile>
{
    /// <summary>
    /// Position en X.
    /// </summary>
    public IObservableProperty<Length> XPosition { get; }

    /// <summary>
    /// Position en Y.
    /// </summary>
    public IObservableProperty<Length> YPosition { get; }

    /// <summary>
    /// Diamètre de la colonne.
    /// </summary>
    public IObservableProperty<Length> Diameter { get; }
}
