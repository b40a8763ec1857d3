/*
 * Extends the polygon design parameters for a rectangular section by bounding Dtop and Dbottom
 * with the section thickness; the base constructor has already created both properties before
 * these rules are appended.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation
{
    public class ValidatableRectangularDesignParameters : ValidatablePolygonDesignParameters, IValidatableRectangularDesignParameters
    {
        private readonly IRectangularSectionGeometry _geometry;

        public ValidatableRectangularDesignParameters(ISectionCalculationParameters model, IRectangularSectionGeometry geometry) : base(model)
        {
            _geometry = geometry;

            // The thickness is halved when the rule runs and equality is rejected: with a 0.40 m
            // thickness, d must stay under 0.20 m, so 0.20 m itself fails. Dbottom gets the same
            // bound with its own label.
            Dtop.Validations.Add(new LengthIsBelowValueRule(() => _geometry.Thickness / 2, allowEquality: false,
                () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"),
                    "d " + LocalizationProvider.Get("Right"), LocalizationProvider.Get("Thickness") + " / 2")));

            Dbottom.Validations.Add(new LengthIsBelowValueRule(() => _geometry.Thickness / 2, allowEquality: false,
                () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"),
                    "d " + LocalizationProvider.Get("Left"), LocalizationProvider.Get("Thickness") + " / 2")));
        }
    }
}
