/*
 * Validates the width and thickness of a rectangular section geometry, each of which must be
 * present, strictly positive and at most 50 m. Each property is given a condition lambda that is
 * true only while the calculation parameters select WallSectionType.Rectangular. The optional
 * isToCheck goes to the base class as a further switch for the whole model.
 */
using System;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using Providers.DataFormater;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation
{
    public class ValidatableRectangularSectionGeometry : ValidatableModel<IRectangularSectionGeometry>, IValidatableRectangularSectionGeometry
    {
        private readonly IProjectInfos _projectInfos;

        private readonly ICalculationParameters _calculationParameters;

        public IValidatableProperty<Length> Width { get; }

        public IValidatableProperty<Length> Thickness { get; }

        public ValidatableRectangularSectionGeometry(ICalculationParameters calculationParameters, IRectangularSectionGeometry model, IProjectInfos projectInfos, Func<bool>? isToCheck = null) :
            base(model, isToCheck)
        {
            _projectInfos = projectInfos;
            _calculationParameters = calculationParameters;

            // Width
            Width = new ValidatableProperty<Length>(() => Model.Width, () => _calculationParameters.SectionType == WallSectionType.Rectangular);
            Width.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("Width"))));
            Width.Validations.Add(new LengthGreaterThanZeroValidationRule());
            // Equality is allowed here, so exactly 50 m passes and 50.01 m fails; the message
            // shows the 50 m limit formatted in the project's unit system, read from _projectInfos
            // when the message is built, followed by that system's unit label.
            Width.Validations.Add(new LengthIsBelowValueRule(() => Length.FromMeters(50), true, () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"),
                                                                     LocalizationProvider.Get("Width"), DataFormatter.Formater(Length.FromMeters(50),
                                                                     EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem))));

            // Thickness            
            Thickness = new ValidatableProperty<Length>(() => Model.Thickness, () => _calculationParameters.SectionType == WallSectionType.Rectangular);
            Thickness.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("Thickness"))));
            Thickness.Validations.Add(new LengthGreaterThanZeroValidationRule());
            // Thickness uses the same 50 m bound and message layout as Width.
            Thickness.Validations.Add(new LengthIsBelowValueRule(() => Length.FromMeters(50), true, () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"),
                                                                    LocalizationProvider.Get("Thickness"), DataFormatter.Formater(Length.FromMeters(50),
                                                                    EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem))));
        }
    }
}
