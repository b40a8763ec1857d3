/*
 * Checks the parameters of the interaction diagram generator's search with the same rules as the
 * pile search, except that no minimum transversal ratio is required. Scalars are read from the
 * model through lambdas, and the SLS steel stress is bounded by the yield strength of the wall
 * material's steel. Diameters are checked one by one through new wrappers and, in
 * AdditionalValidation, for being present at all.
 */
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Wall;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularPreliminaryDesign
{
    /// <summary>
    /// The diagram generator needs positive ratios with the minimum below the maximum, a positive number of ratios, the steel position and an SLS steel stress not above the steel's yield strength, and at least one valid diameter.
    /// </summary>
    public class ValidatableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters : ValidatableModel<IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters>, IValidatableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters
    {
        /// <summary>
        /// The wall material is held so that the stress bound uses the steel set on it when the
        /// rule runs.
        /// </summary>
        private readonly IWallMaterial _wallMaterial;

        public IValidatableProperty<double> MaxRatio { get; }
        public IValidatableProperty<double> MinRatio { get; }
        public IValidatableProperty<int> RatioSteelNumberOfValues { get; }
        public IValidatableProperty<Length> SteelPositionFromEdge { get; }
        public IValidatableProperty<Pressure> SteelSlsAllowedStress { get; }

        /// <summary>
        /// Each read builds new wrappers, one per model diameter. AdditionalValidation reports an
        /// empty list; this property does not.
        /// </summary>
        public List<IValidatableDiameter> DiameterItems => Model.DiameterItems.Select(diameter => (IValidatableDiameter)new ValidatableDiameter(diameter)).ToList();

        public ValidatableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters(IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters model, IProjectInfos projectInfos, IWallMaterial wallMaterial) : base(model)
        {
            _wallMaterial = wallMaterial;

            MinRatio = new ValidatableProperty<double>(() => Model.MinRatio);
            MinRatio.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("LongitudinalSteelRatio") + " min"), () => true));
            // Compares MinRatio with a constant 0 and reuses the greater-than-zero message text.
            MinRatio.Validations.Add(new DoubleIsAboveRule(() => 0d, false, () => string.Format(LocalizationProvider.Get("IsGreaterThanZeroErrorMessage"), LocalizationProvider.Get("LongitudinalSteelRatio") + " min")));

            MaxRatio = new ValidatableProperty<double>(() => Model.MaxRatio);
            MaxRatio.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("LongitudinalSteelRatio") + " max"), () => true));
            // This rule reads Model.MinRatio, not the MinRatio property. Example: a minimum of
            // 0.01 and a maximum of 0.03 pass; with 0.03 and 0.01 the error is reported on
            // MaxRatio.
            MaxRatio.Validations.Add(new DoubleIsAboveRule(() => Model.MinRatio, false, () => string.Format(LocalizationProvider.Get("ShouldBeAboveErrorMessage"), LocalizationProvider.Get("LongitudinalSteelRatio") + " max", LocalizationProvider.Get("LongitudinalSteelRatio") + " min")));
            RatioSteelNumberOfValues = new ValidatableProperty<int>(() => Model.RatioSteelNumberOfValues);
            // Only a greater-than-zero rule is attached to this int count.
            RatioSteelNumberOfValues.Validations.Add(new IntGreaterToZeroValidationRule(() => string.Format(LocalizationProvider.Get("IsGreaterThanZeroErrorMessage"), LocalizationProvider.Get("RatioSteelNumberOfValues"))));

            SteelPositionFromEdge = new ValidatableProperty<Length>(() => Model.SteelPositionFromEdge);
            SteelPositionFromEdge.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("SteelPositionFromEdge")), () => true));
            SteelPositionFromEdge.Validations.Add(new LengthGreaterThanZeroValidationRule(() => string.Format(LocalizationProvider.Get("IsGreaterThanZeroErrorMessage"), LocalizationProvider.Get("SteelPositionFromEdge"))));

            SteelSlsAllowedStress = new ValidatableProperty<Pressure>(() => Model.SteelSlsAllowedStress);
            SteelSlsAllowedStress.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "σs " + LocalizationProvider.Get("Sls")), () => true));
            // Example: with fyk at 500 MPa, an SLS stress of 400 MPa passes and 550 MPa fails.
            SteelSlsAllowedStress.Validations.Add(new PressureIsBelowValueRule(() => _wallMaterial.Steel.Fyk, true, () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"), "σs " + LocalizationProvider.Get("Sls"), "fyk")));
        }

        /// <summary>
        /// Base errors come first, and an empty diameter list adds one message naming the diameter.
        /// </summary>
        protected override List<string> AdditionalValidation()
        {
            var errors = base.AdditionalValidation();

            if (Model.DiameterItems.Count < 1)
            {
                errors.Add(string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("Diameter")));
            }

            return errors;
        }
    }
}
