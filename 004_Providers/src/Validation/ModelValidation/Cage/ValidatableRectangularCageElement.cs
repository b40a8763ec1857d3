/*
 * Wraps a rectangular cage element so that its top and bottom levels, its child bars and its
 * overall make-up can be validated. The two levels become validatable properties with three kinds
 * of rule: ordering, mandatory and length-based. Element-wide checks then add errors for missing
 * transversal zones or for a side with no longitudinal bar. Each child collection is rebuilt as
 * validatable wrappers on every read, and these wrappers share the element's project infos.
 */
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation.Cage
{
    public class ValidatableRectangularCageElement : ValidatableModel<IRectangularCageElement>, IValidatableRectangularCageElement
    {
        private readonly IProjectInfos _projectInfos;
        /// <summary>
        /// Only used to give each transversal zone wrapper the project's rectangular section
        /// geometry.
        /// </summary>
        private readonly IScageProject _project;

        public IValidatableProperty<Length> Ztop { get; }
        public IValidatableProperty<Length> Zbottom { get; }

        /// <summary>
        /// Each read builds a new list of new wrappers, so a caller keeping the list does not see
        /// bars added to the model later.
        /// </summary>
        public List<IValidatableRectangularLongitudinalBar> LongitudinalBars => Model.GetLongitudinalBarItems().Select(longBar => (IValidatableRectangularLongitudinalBar)new ValidatableRectangularLongitudinalBar(longBar, _projectInfos)).ToList();

        public List<IValidatableRectangularTransversalZone> TransversalBars => Model.GetTransversalZoneItems().Select(transBar => (IValidatableRectangularTransversalZone)new ValidatableRectangularTransversalZone(transBar, _projectInfos, _project.CalculationParameters.RectangularSectionGeometry)).ToList();

        public ValidatableRectangularCageElement(
            IRectangularCageElement model,
            IProjectInfos infos,
            IScageProject project
        )
            : base(model, null)
        {
            _projectInfos = infos;
            _project = project;

            Ztop = new ValidatableProperty<Length>(() => Model.Ztop);
            // The rule receives Zbottom through a lambda because Zbottom is not assigned yet at
            // this point; the value is read only when validation runs.
            Ztop.Validations.Add(new IsAboveRule(
                () => Zbottom,
                false,
                () => string.Format(LocalizationProvider.Get("ShouldBeAboveErrorMessage"), "z" + LocalizationProvider.Get("Top"), "z" + LocalizationProvider.Get("Bottom"))));
            Ztop.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "z" + LocalizationProvider.Get("Top")),
                () => true));

            Zbottom = new ValidatableProperty<Length>(() => Model.Zbottom);
            Zbottom.Validations.Add(new IsBelowRule(
                () => Ztop,
                false,
                () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"), "z" + LocalizationProvider.Get("Bottom"), "z" + LocalizationProvider.Get("Top"))));
            Zbottom.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "z" + LocalizationProvider.Get("Bottom")),
                () => true));
            // Limits the element's length: with Ztop at 10 m and a maximum element length of 12 m,
            // Zbottom must be above -2 m. The error text formats that same limit in the project's
            // unit system.
            Zbottom.Validations.Add(new LengthIsAboveValueRule(
                () => Model.Ztop - Model.ParentRectangularCage.CageProperties.MaxElementLength,
                true,
                () => string.Format(LocalizationProvider.Get("ShouldBeAboveErrorMessage"), "z" + LocalizationProvider.Get("Bottom"), DataFormatter.Formater(Model.Ztop - Model.ParentRectangularCage.CageProperties.MaxElementLength, EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem))));
        }
        /// <summary>
        /// Adds structural errors after the base errors: an element needs at least one transversal
        /// zone and at least one longitudinal bar on each side.
        /// </summary>
        protected override List<string> AdditionalValidation()
        {
            var errors = base.AdditionalValidation();


            if (Model.GetTransversalZoneItems().Count < 1)
                errors.Add(LocalizationProvider.Get("OneTransversalZoneErrorMessage"));

            // Both sides are checked separately, so bars on only the left side still produce the
            // error.
            if (Model.GetLongitudinalBarItems().Where(n => n.Side == EnumSide.Left).ToList().Count < 1 ||
                Model.GetLongitudinalBarItems().Where(n => n.Side == EnumSide.Right).ToList().Count < 1)
            {
                errors.Add(LocalizationProvider.Get("OneLongitudinalGroupEachSideErrorMessage"));
            }

            return errors;
        }
    }
}
