using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation.Cage
{
    /// <summary>
    /// A rectangular cage is valid when its properties, each element (with its bars and zones) and
    /// each concreting column are valid.
    /// </summary>
    public class ValidatableRectangularCage : ValidatableModel<IRectangularCage>, IValidatableRectangularCage
    {
        private readonly IScageProject _project;
        private readonly IProjectInfos _projectInfos;

        public IValidatableCageProperties CageProperties { get; }

        /// <summary>
        /// A new wrapper is built for each element on every read.
        /// </summary>
        public List<IValidatableRectangularCageElement> CageElements => Model.CageElementItems.Select(element => (IValidatableRectangularCageElement)new ValidatableRectangularCageElement(element, _projectInfos, _project)).ToList();

        public List<IValidatableConcretingColumn> ConcretingColumns => Model.ConcretingColumnItems.Select(column => (IValidatableConcretingColumn)new ValidatableConcretingColumn(column)).ToList();

        public ValidatableRectangularCage(IRectangularCage model, IScageProject project, IProjectInfos projectInfos) : base(model)
        {
            _project = project;
            _projectInfos = projectInfos;
            CageProperties = new ValidatableCageProperties(model.CageProperties, project, projectInfos);
        }
    }
}
