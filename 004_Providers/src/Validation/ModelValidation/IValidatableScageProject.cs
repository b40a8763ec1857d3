/*
 * Groups the validatable parts of a Scage project: its rectangular cage, rectangular section
 * geometry, wall material and phasage.
 */
using SydeNo.Validation;
using ScageBusinessLibrary;

namespace Providers.Validation.ModelValidation;

public interface IValidatableScageProject : IValidatableModel<IScageProject>
{
    Cage.IValidatableRectangularCage Cage { get; }
    IValidatableRectangularSectionGeometry RectangularSection { get; }
    IValidatableWallMaterial WallMaterial { get; }
    IValidatablePhasage Phasage { get; }
}
