using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using SydeNo.Localisation;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation.CircularCage
{
    /// <summary>
    /// A circular cage is valid when it has at least one element and its properties and every
    /// element (with its bars and ring zones) are valid. Only a valid cage is sent to the kernel's
    /// cage calculation.
    /// </summary>
    public class ValidatableCircularCage : ValidatableModel<ICircularCage>, IValidatableCircularCage
    {
        private readonly IScageProject _project;
        private readonly IProjectInfos _projectInfos;

        public IValidatableCircularCageProperties CageProperties { get; }

        /// <summary>
        /// A new wrapper is built for each element on every read; each reads the cover to the wall
        /// from the cage properties when it validates.
        /// </summary>
        public List<IValidatableCircularCageElement> CageElements => Model.CageElementItems.Select(element => (IValidatableCircularCageElement)new ValidatableCircularCageElement(element, _projectInfos, _project.CalculationParameters, () => Model.CageProperties.MinimalDistanceWithWall)).ToList();

        public ValidatableCircularCage(ICircularCage model, IScageProject project, IProjectInfos projectInfos) : base(model)
        {
            _project = project;
            _projectInfos = projectInfos;
            CageProperties = new ValidatableCircularCageProperties(model.CageProperties, project, projectInfos);
        }

        protected override List<string> AdditionalValidation()
        {
            var errors = base.AdditionalValidation();

            if (Model.CageElementItems.Count < 1)
            {
                errors.Add(string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("CageElement")));
            }

            return errors;
        }
    }
}
