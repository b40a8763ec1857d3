/*
 * Wraps a circular design-parameters model in validators. Scalar properties get their own rule
 * lists. The longitudinal bar, the transversal zone and each load section go to their own
 * validatable wrappers, built from the matching sub-models. Every property getter is a lambda over
 * Model, so values are read when the getter runs rather than copied at construction. Error texts
 * are lambdas too, so localisation lookups happen only when a message is requested.
 */
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Wall;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation
{
    public class ValidatableCircularDesignParameters : ValidatableModel<ICircularDesignParameters>, IValidatableCircularDesignParameters
    {
        public IValidatableProperty<string> Name { get; }
        public IValidatableProperty<UnitsNet.Pressure> SigmaLimSls { get; }
        public IValidatableProperty<UnitsNet.Length> MinimalDistanceWithWall { get; }
        public IValidatableCircularLongitudinalBar LongitudinalBar { get; private set; }
        public IValidatableCircularTransversalZone TransversalZone { get; private set; }
        public List<IValidatableCircularLoadSection> Loads { get; private set; }

        public ValidatableCircularDesignParameters(ICircularDesignParameters model, IReinforcedConcreteCalculator calculator, IProjectInfos infos, bool checkLoads = true) : base(model)
        {
            Name = new ValidatableProperty<string>(() => Model.Name);

            SigmaLimSls = new ValidatableProperty<UnitsNet.Pressure>(() => Model.SlsSigma);
            // SLS stress has only a mandatory check. Its label is "σ " followed by the localised
            // Sls word, placed into the localised "needed" template.
            SigmaLimSls.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "σ " + LocalizationProvider.Get("Sls")), () => true));

            MinimalDistanceWithWall = new ValidatableProperty<UnitsNet.Length>(() => Model.MinimalDistanceWithWall);
            MinimalDistanceWithWall.Validations.Add(new LengthGreaterThanZeroValidationRule(() => string.Format(LocalizationProvider.Get("IsGreaterThanZeroErrorMessage"), LocalizationProvider.Get("MinimalDistanceWithWall"))));
            MinimalDistanceWithWall.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("MinimalDistanceWithWall")), () => true));

            // The wall-distance getter goes to the bar validator as a delegate, so the bar sees
            // the same live value that is validated above.
            LongitudinalBar = new ValidatableCircularLongitudinalBar(model.LongitudinalBar, infos, calculator.CalculationParameters, () => Model.MinimalDistanceWithWall, () => false);

            TransversalZone = new ValidatableCircularTransversalZone(model.TransversalZone, () => false);

            // When checkLoads is false, Loads is never assigned and stays null, so code that reads
            // Loads must handle null.
            if (checkLoads)
            {
                Loads = [];
                // One wrapper is created per load section present at construction, in the same
                // order. Sections added to Model.Loads afterwards get no wrapper.
                foreach (var item in Model.Loads)
                {
                    Loads.Add(new ValidatableCircularLoadSection(item));
                }
            }
        }
    }
}
