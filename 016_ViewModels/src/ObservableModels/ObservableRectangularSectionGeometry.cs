/*
 * Exposes a rectangular section's width and thickness as two observable lengths bound directly to
 * the geometry model. Each passes a callback calling Validate(true) and reads its error state from
 * the same-named member of the validatable geometry.
 */
using ScageBusinessLibrary.CalcParameters;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using UnitsNet;
using SydeNo.Validation;

namespace ViewModels.ObservableModels;

public class ObservableRectangularSectionGeometry
  : ObservableModel<IRectangularSectionGeometry, IValidatableRectangularSectionGeometry>,
    IObservableRectangularSectionGeometry
{
  public IObservableProperty<Length> Width { get; }

  public IObservableProperty<Length> Thickness { get; }

  public ObservableRectangularSectionGeometry(
    IRectangularSectionGeometry model,
    Action onChanged,
    IValidatableRectangularSectionGeometry validatableModel)
    : base(model, onChanged, validatableModel)
  {
    Width = CreateObservableProperty(() => Model.Width,
      length => Model.Width = length,
      () => Validate(true),
      () => _validatableModel.Width);

    // Neither setter touches the other dimension; both only trigger the same Validate(true) call.
    Thickness = CreateObservableProperty(() => Model.Thickness,
      length => Model.Thickness = length,
      () => Validate(true),
      () => _validatableModel.Thickness);
  }
}
