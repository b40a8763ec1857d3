/*
 * Exposes the steel material inputs Fyk, Es and EpsilonUdEpsilonUk as observable properties bound
 * directly to the steel model, two as pressures and one as a plain double.
 */
using ScageBusinessLibrary.Wall;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using UnitsNet;
using SydeNo.Validation;

namespace ViewModels.ObservableModels;

public class ObservableSteelDesign
  : ObservableModel<ISteel, IValidatableSteelDesign>,
    IObservableSteelDesign
{
  public IObservableProperty<Pressure> Fyk { get; }

  public IObservableProperty<Pressure> Es { get; }

  public IObservableProperty<double> EpsilonUdEpsilonUk { get; }

  public ObservableSteelDesign(ISteel model, Action onChanged, IValidatableSteelDesign validatableSteelDesign)
    : base(model, onChanged, validatableSteelDesign)
  {
    // Each property passes a callback that calls Validate(true) and reads its error state from the
    // matching member of the validatable steel design given to the base constructor.
    Fyk = CreateObservableProperty(() => Model.Fyk,
      pressure => Model.Fyk = pressure,
      () => Validate(true),
      () => _validatableModel.Fyk);

    Es = CreateObservableProperty(() => Model.Es,
      pressure => Model.Es = pressure,
      () => Validate(true),
      () => _validatableModel.Es);

    EpsilonUdEpsilonUk = CreateObservableProperty(() => Model.EpsilonUdEpsilonUk,
      d => Model.EpsilonUdEpsilonUk = d,
      () => Validate(true),
      () => _validatableModel.EpsilonUdEpsilonUk);
  }
}
