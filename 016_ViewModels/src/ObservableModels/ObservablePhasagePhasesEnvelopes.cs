/*
 * Exposes the phasage offset as an observable length. Although the wrapped model is the whole
 * phasage, reads and writes go through Model.PhasageParameters.Offset, while error state comes
 * from the validatable phasage's Offset member.
 */
using ScageBusinessLibrary.Phasage;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public class ObservablePhasagePhasesEnvelopes : ObservableModel<IPhasage, IValidatablePhasage>, IObservablePhasagePhasesEnvelopes
{
  public IObservableProperty<Length> Offset { get; }

  public ObservablePhasagePhasesEnvelopes(IPhasage model, Action onChanged, IValidatablePhasage validatableModel)
    : base(model, onChanged, validatableModel)
  {
    Offset = CreateObservableProperty(() => Model.PhasageParameters.Offset,
      length => Model.PhasageParameters.Offset = length,
      () => Validate(true),
      () => _validatableModel.Offset);
  }
}
