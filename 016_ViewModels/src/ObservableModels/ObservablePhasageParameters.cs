/*
 * Exposes the phasage's maximum calculation step as one observable length that reads and writes
 * the parameters model directly, passing a callback that calls Validate(true) and taking its error
 * state from the matching validatable member.
 */
using ScageBusinessLibrary.Phasage;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public class ObservablePhasageParameters
  : ObservableModel<IPhasageParameters, IValidatablePhasageParameters>,
    IObservablePhasageParameters
{
  public IObservableProperty<Length> MaxCalculationStep { get; }

  public ObservablePhasageParameters(
    IPhasageParameters model,
    Action onChanged,
    IValidatablePhasageParameters validatableModel)
    : base(model, onChanged, validatableModel)
  {
    MaxCalculationStep = CreateObservableProperty(() => Model.MaxCalculationStep,
      length => Model.MaxCalculationStep = length,
      () => Validate(true),
      () => _validatableModel.MaxCalculationStep);
  }
}
