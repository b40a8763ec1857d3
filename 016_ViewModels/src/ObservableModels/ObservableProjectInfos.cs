/*
 * Exposes the project's WkMaxCoefficient as an observable double that writes straight to the model
 * and passes a callback calling Validate(true).
 */
using ScageBusinessLibrary.Options;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using SydeNo.Validation;

namespace ViewModels.ObservableModels;

public class ObservableProjectInfos : ObservableModel<IProjectInfos, IValidatableProjectInfos>, IObservableProjectInfos
{
  public IObservableProperty<double> WkMaxCoefficient { get; }

  public ObservableProjectInfos(IProjectInfos model, Action onChanged, IValidatableProjectInfos validatableModel)
    : base(model, onChanged, validatableModel)
  {
    // ObservableSigmaSlsZone multiplies IProjectInfos.WkMaxCoefficient by a WkMax in millimetres
    // to derive its SigmaSls values in megapascals.
    WkMaxCoefficient = CreateObservableProperty(() => Model.WkMaxCoefficient,
      value => Model.WkMaxCoefficient = value,
      () => Validate(true),
      () => _validatableModel.WkMaxCoefficient);
  }
}
