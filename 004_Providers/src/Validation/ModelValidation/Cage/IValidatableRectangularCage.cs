using System.Collections.Generic;
using ScageBusinessLibrary.RectangularCage;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation.Cage;

/// <summary>
/// A rectangular cage: its properties, its elements and its concreting columns.
/// </summary>
public interface IValidatableRectangularCage : IValidatableModel<IRectangularCage>
{
    IValidatableCageProperties CageProperties { get; }
    List<IValidatableRectangularCageElement> CageElements { get; }
    List<IValidatableConcretingColumn> ConcretingColumns { get; }
}
