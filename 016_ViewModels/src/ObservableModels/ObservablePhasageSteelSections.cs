/*
 * Exposes the phasage's top and bottom steel distances as two observable lengths that read and
 * write Model.PhasageParameters directly.
 */
using ScageBusinessLibrary.Phasage;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public class ObservablePhasageSteelSections : ObservableModel<IPhasage, IValidatablePhasage>, IObservablePhasageSteelSections
{
  public IObservableProperty<Length> Dtop { get; }

  public IObservableProperty<Length> Dbottom { get; }

  public ObservablePhasageSteelSections(IPhasage model, Action onChanged, IValidatablePhasage validatableModel)
    : base(model, onChanged, validatableModel)
  {
    // Each property passes a callback that calls Validate(true) and picks its error state from the
    // same-named member of the validatable phasage.
    Dtop = CreateObservableProperty(() => Model.PhasageParameters.Dtop,
      length => Model.PhasageParameters.Dtop = length,
      () => Validate(true),
      () => _validatableModel.Dtop);

    Dbottom = CreateObservableProperty(() => Model.PhasageParameters.Dbottom,
      length => Model.PhasageParameters.Dbottom = length,
      () => Validate(true),
      () => _validatableModel.Dbottom);
  }
}
