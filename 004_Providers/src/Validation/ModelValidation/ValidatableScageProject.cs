/*
 * Builds the validation tree for a whole project: the constructor creates one validator each for
 * the cage, the rectangular section geometry, the wall material and the Phasage, each from the
 * matching part of the model.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using Providers.Validation.ModelValidation.Cage;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation
{
    public class ValidatableScageProject : ValidatableModel<IScageProject>, IValidatableScageProject
    {
        public IValidatableRectangularCage Cage { get; private set; }
        public IValidatableRectangularSectionGeometry RectangularSection { get; private set; }
        public IValidatableWallMaterial WallMaterial { get; private set; }
        public IValidatablePhasage Phasage { get; private set; }

        public ValidatableScageProject(IScageProject model, IProjectInfos projectInfos) : base(model)
        {
            // The cage validator also receives the whole project, and the geometry validator gets
            // the calculation parameters so its condition can read SectionType; projectInfos goes
            // to both.
            Cage = new ValidatableRectangularCage(Model.Cage, model, projectInfos);
            RectangularSection = new ValidatableRectangularSectionGeometry(Model.CalculationParameters, Model.CalculationParameters.RectangularSectionGeometry, projectInfos);
            WallMaterial = new ValidatableWallMaterial(Model.WallMaterial);
            Phasage = new ValidatablePhasage(Model.Phasage, model.CalculationParameters);
        }
    }
}
