/*
 * Wraps a reinforced-concrete calculator for validation by building validators for its wall
 * material and for all three section geometries. Each geometry validator receives a predicate that
 * is true only when the model's section type matches that geometry. The lambdas read Model each
 * time they run, so they follow later changes of the section type.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation
{
    public class ValidatableCalculator : ValidatableModel<IReinforcedConcreteCalculator>, IValidatableCalculator
    {
        public IValidatableWallMaterial WallMaterial { get; private set; }

        public IValidatableRectangularSectionGeometry RectangularSection { get; private set; }
        public IValidatableCircularSectionGeometry CircularSection { get; private set; }
        public IValidatableTSectionGeometry TSection { get; private set; }

        public ValidatableCalculator(IReinforcedConcreteCalculator model, IProjectInfos infos) : base(model)
        {
            WallMaterial = new ValidatableWallMaterial(Model.WallMaterial);

            // The rectangular and circular validators also receive the project infos; the
            // T-section validator receives only the calculation parameters and its geometry.
            RectangularSection = new ValidatableRectangularSectionGeometry(model.CalculationParameters, model.CalculationParameters.RectangularSectionGeometry, infos, () => { return Model.CalculationParameters.SectionType == ScageBusinessLibrary.CalcParameters.WallSectionType.Rectangular; });
            CircularSection = new ValidatableCircularSectionGeometry(model.CalculationParameters, model.CalculationParameters.CircularSectionGeometry, infos, () => { return Model.CalculationParameters.SectionType == ScageBusinessLibrary.CalcParameters.WallSectionType.Circular; });
            TSection = new ValidatableTSectionGeometry(model.CalculationParameters, Model.CalculationParameters.TSectionGeometry, () => { return Model.CalculationParameters.SectionType == ScageBusinessLibrary.CalcParameters.WallSectionType.TSection; });

        }
    }
}
