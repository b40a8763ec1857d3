/*
 * Groups the validatable parts of a reinforced concrete calculator: its wall material, plus one
 * validatable geometry each for the rectangular, circular and T sections.
 */
using ScageBusinessLibrary;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation
{
    public interface IValidatableCalculator : IValidatableModel<IReinforcedConcreteCalculator>
    {
        IValidatableWallMaterial WallMaterial { get; }
        IValidatableRectangularSectionGeometry RectangularSection { get; }
        IValidatableCircularSectionGeometry CircularSection { get; }
        IValidatableTSectionGeometry TSection { get; }
    }
}
