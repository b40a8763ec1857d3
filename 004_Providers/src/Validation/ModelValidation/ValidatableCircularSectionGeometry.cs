/*
 * Validates the diameter of a circular section geometry. It attaches three rules: mandatory,
 * greater-than-zero and below 50 metres. An optional isToCheck delegate is forwarded to the base
 * model.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation
{
    public class ValidatableCircularSectionGeometry : ValidatableModel<ICircularSectionGeometry>, IValidatableCircularSectionGeometry
    {
        private readonly IProjectInfos _projectInfos;
        private readonly ICalculationParameters _calculationParameters;
        public IValidatableProperty<UnitsNet.Length> Diameter { get; }

        public ValidatableCircularSectionGeometry(ICalculationParameters calculationParameters, ICircularSectionGeometry model, IProjectInfos projectInfos, Func<bool>? isToCheck = null)
            : base(model, isToCheck)
        {
            _projectInfos = projectInfos;
            _calculationParameters = calculationParameters;

            // The second delegate is true only when the calculation parameters describe a circular
            // section in a detailed-design project. It is evaluated on each call, so changing
            // either setting takes effect without rebuilding the validator.
            Diameter = new ValidatableProperty<UnitsNet.Length>(() => Model.Diameter, () =>
            {
                return _calculationParameters.SectionType == WallSectionType.Circular && calculationParameters.ProjectType == ProjectType.DetailedDesign;
            });

            Diameter.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("Diameter")), () => true));
            Diameter.Validations.Add(new LengthGreaterThanZeroValidationRule());
            // The 50 m limit is used twice: once as the bound, and once in the message. For the
            // message it is formatted in the project's unit system and followed by that system's
            // unit label. Both are read from _projectInfos when the message is built.
            Diameter.Validations.Add(new LengthIsBelowValueRule(() => UnitsNet.Length.FromMeters(50), true, () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"), LocalizationProvider.Get("Diameter"), DataFormater.DataFormatter.Formater(UnitsNet.Length.FromMeters(50), DataFormater.EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + DataFormater.MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem))));
        }
    }
}
