/*
 * Wraps an IConcreteDesignParameters model so that each concrete design value is exposed as a
 * validatable property with its own list of rules. Each property reads the model through a getter
 * lambda. Rule bounds, conditions and localized messages are also passed as lambdas rather than
 * computed here. The wall material is kept only for the K1, K2 and Kf conditions, which compare
 * its standard annex. The mean stress rule takes its bounds from the frequent max stress limit.
 * All wiring happens in the constructor, and no other member is added.
 */
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation
{
    /// <summary>
    /// Provides validation logic for concrete design parameters, exposing validatable properties with
    /// standard-dependent validation rules.
    /// </summary>
    /// <remarks>This class applies validation rules to a range of concrete design parameters, including
    /// strength, coefficients, and stress limits. The validation behavior for some properties
    /// depends on the associated wall material's standard annex. Some rules apply only when certain
    /// conditions, such as the enabling of mean stress checks, are met.</remarks>
    public class ValidatableConcreteDesign : ValidatableModel<IConcreteDesignParameters>, IValidatableConcreteDesign
    {
        /// <summary>
        /// Read only inside the K1, K2 and Kf condition lambdas, so StandardAnnex is looked up each
        /// time those lambdas run, not once at construction.
        /// </summary>
        private readonly IWallMaterial _wallMaterial;

        /// <summary> 
        /// Extreme Pressure
        /// </summary>
        public IValidatableProperty<Pressure> Cmax { get; }

        /// <summary>
        /// Concrete Coefficient for Pu1
        /// </summary>
        public IValidatableProperty<double> K1 { get; }

        /// <summary>
        /// Concrete Coefficient for Pu2
        /// </summary>
        public IValidatableProperty<double> K2 { get; }


        /// <summary>
        /// Concrete Coefficient for Pu3
        /// </summary>
        public IValidatableProperty<double> K3 { get; }

        /// <summary>
        /// Concrete Coefficient for Pu4
        /// </summary> 
        public IValidatableProperty<double> Kf { get; }

        /// <summary>
        /// Concrete coefficient for compressive stress
        /// </summary>
        public IValidatableProperty<double> AlphaCc { get; }

        /// <summary>
        /// Concrete coefficient for tensile stress
        /// </summary>
        public IValidatableProperty<double> AlphaCt { get; }

        /// <summary>
        /// Shear Link Value
        /// </summary>
        public IValidatableProperty<double> CotgTheta { get; }

        /// <summary>
        /// ELS mean stress limit (frequent)
        /// </summary> 
        public IValidatableProperty<Pressure> SmoylimFrequent { get; }

        /// <summary>
        /// ELS max stress limit (frequent)
        /// </summary>
        public IValidatableProperty<Pressure> SmaxlimFrequent { get; }

        /// <summary>
        ///ELS max stress limit (quasi permanent)
        /// </summary>
        public IValidatableProperty<Pressure> SmaxlimQuasiPermanent { get; }

        /// <summary>
        ///ULS compressive stress
        /// </summary> 
        public IValidatableProperty<Pressure> EluFcd { get; }

        /// <summary>
        ///ULS tensile stress
        /// </summary> 
        public IValidatableProperty<Pressure> EluFctd { get; }


        /// <summary>
        ///ACC compressive stress
        /// </summary>
        public IValidatableProperty<Pressure> ElaFcd { get; }

        /// <summary>
        ///ACC tensile stress
        /// </summary>
        public IValidatableProperty<Pressure> ElaFctd { get; }

        /// <summary>
        /// Concrete Feature resistance
        /// </summary> 
        public IValidatableProperty<Pressure> Fck { get; }


        /// <summary>
        /// Concrete mean tensile strength
        /// </summary> 
        public IValidatableProperty<Pressure> Fctm { get; }

        /// <summary>
        /// Concrete 5% fractile tensile strength
        /// </summary>  
        public IValidatableProperty<Pressure> Fctk005 { get; }

        /// <summary>
        /// Concrete admissible compression value   
        /// </summary>
        public IValidatableProperty<Pressure> Fckstar { get; }

        /// <summary>
        /// Initializes a new instance of the ValidatableConcreteDesign class.
        /// </summary>
        /// <param name="model">The concrete design parameters model to be validated.</param>
        /// <param name="wallMaterial">The wall material used to determine applicable standard annexes for validation rules.</param>
        public ValidatableConcreteDesign(IConcreteDesignParameters model, IWallMaterial wallMaterial) : base(model, null)
        {
            // Assigned before any property is built, so the field is already set if a property
            // evaluates its condition while being constructed.
            _wallMaterial = wallMaterial;

            // The getter reads Model.Cmax directly, without the .Value used by the stress
            // properties below. The null second argument leaves this property without the annex
            // condition that K1 and K2 receive.
            Cmax = new ValidatableProperty<Pressure>(() => Model.Cmax, null);
            // The condition lambda always returns true. The message is the localized
            // IsNeededErrorMessage format filled with the name Cmax.
            Cmax.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Cmax"), () => true));
            // Cmax gets the strict greater-than-zero rule, while the SLS, ULS and strength
            // properties further down get the greater-or-equal-to-zero rule.
            Cmax.Validations.Add(new PressureGreaterThanZeroValidationRule(null));

            // The second argument compares the wall material's annex with Eurocode. K2 takes the
            // same condition, K3 passes null and Kf checks Belgian instead.
            K1 = new ValidatableProperty<double>(() => Model.K1, () => _wallMaterial.StandardAnnex == StandardAnnexEnum.Eurocode);
            K1.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "k1"), () => true));
            // The bounds 1 and 2 are lambdas returning constants, and the same numbers appear
            // again as text in the messages. Changing a bound means editing both the lambda and
            // the message argument.
            K1.Validations.Add(new DoubleIsAboveRule(() => 1d, true, () => string.Format(LocalizationProvider.Get("ShouldBeGreaterThan"), "k1", "1"), null));
            K1.Validations.Add(new DoubleIsBelowRule(() => 2d, true, () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"), "k1", "2"), null));

            // Same three rules and Eurocode condition as K1; only the k2 label differs.
            K2 = new ValidatableProperty<double>(() => Model.K2, () => _wallMaterial.StandardAnnex == StandardAnnexEnum.Eurocode);
            K2.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "k2"), () => true));
            K2.Validations.Add(new DoubleIsAboveRule(() => 1d, true, () => string.Format(LocalizationProvider.Get("ShouldBeGreaterThan"), "k2", "1"), null));
            K2.Validations.Add(new DoubleIsBelowRule(() => 2d, true, () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"), "k2", "2"), null));

            // Same mandatory and 1-to-2 rules as K1, but with null in place of an annex condition.
            K3 = new ValidatableProperty<double>(() => Model.K3, null);
            K3.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "k3"), () => true));
            K3.Validations.Add(new DoubleIsAboveRule(() => 1d, true, () => string.Format(LocalizationProvider.Get("ShouldBeGreaterThan"), "k3", "1"), null));
            K3.Validations.Add(new DoubleIsBelowRule(() => 2d, true, () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"), "k3", "2"), null));

            // Because Kf checks Belgian while K1 and K2 check Eurocode, a single annex value never
            // satisfies both conditions.
            Kf = new ValidatableProperty<double>(() => Model.Kf, () => _wallMaterial.StandardAnnex == StandardAnnexEnum.Belgian);
            Kf.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "kf"), () => true));
            Kf.Validations.Add(new DoubleIsAboveRule(() => 1d, true, () => string.Format(LocalizationProvider.Get("ShouldBeGreaterThan"), "kf", "1"), null));
            Kf.Validations.Add(new DoubleIsBelowRule(() => 2d, true, () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"), "kf", "2"), null));

            // Both alpha coefficients combine a greater-than-zero rule with a below-1 rule. The
            // message label uses the Greek letter followed by a space, as in α cc.
            AlphaCc = new ValidatableProperty<double>(() => Model.AlphaCc, null);
            AlphaCc.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "α cc"), () => true));
            // Built with no arguments, unlike the pressure variant, which receives null.
            AlphaCc.Validations.Add(new DoubleGreaterThanZeroValidationRule());
            AlphaCc.Validations.Add(new DoubleIsBelowRule(() => 1d, true, () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"), "α cc", "1"), null));

            AlphaCt = new ValidatableProperty<double>(() => Model.AlphaCt, null);
            AlphaCt.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "α ct"), () => true));
            AlphaCt.Validations.Add(new DoubleGreaterThanZeroValidationRule());
            AlphaCt.Validations.Add(new DoubleIsBelowRule(() => 1d, true, () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"), "α ct", "1"), null));

            CotgTheta = new ValidatableProperty<double>(() => Model.CotgTheta, null);
            CotgTheta.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Cot(θ)"), () => true));
            // Cot(θ) is checked against 1 and 2.5 in a single between rule. string.Format gets
            // only the CotgThetaErrorMessage text and no arguments, so the message is not filled
            // with the bounds.
            CotgTheta.Validations.Add(new DoubleIsBetweenRule(() => 1d, () => 2.5, true, true, () => string.Format(LocalizationProvider.Get("CotgThetaErrorMessage")), null));

            // .Value is read inside the lambda, so the mean stress limit is dereferenced only when
            // the property is read, never in this constructor.
            SmoylimFrequent = new ValidatableProperty<Pressure>(() => Model.SlsSigmaMeanAllowedFrequent.Value, null);
            SmoylimFrequent.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "σ c moy"), () => true));
            // Both bounds are lambdas over the current frequent max limit. With a max of 12 MPa
            // the range runs from 6 MPa to 12 MPa, and a later change to the max moves both
            // bounds. The last argument hands Model.EnsureMeanStress to the rule as its condition.
            SmoylimFrequent.Validations.Add(new PressureIsBetweenRule(
                () => Model.SlsSigmaMaxAllowedFrequent.Value / 2d,
                () => Model.SlsSigmaMaxAllowedFrequent.Value,
                true,
                false,
                () => string.Format(LocalizationProvider.Get("SlsMeanStressErrorMessage")),
                () => Model.EnsureMeanStress));
            // Added after the between rule and passed null rather than the EnsureMeanStress
            // lambda.
            SmoylimFrequent.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule(null));

            // This value also sets both bounds of the mean stress rule above, so editing it can
            // change whether SmoylimFrequent passes.
            SmaxlimFrequent = new ValidatableProperty<Pressure>(() => Model.SlsSigmaMaxAllowedFrequent.Value, null);
            SmaxlimFrequent.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "σ c max"), () => true));
            SmaxlimFrequent.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule(null));

            SmaxlimQuasiPermanent = new ValidatableProperty<Pressure>(() => Model.SlsSigmaMaxAllowedQuasiPermanent.Value, null);
            // Uses the same σ c max label as the frequent limit, so the message alone does not
            // show which of the two limits is missing.
            SmaxlimQuasiPermanent.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "σ c max"), () => true));
            SmaxlimQuasiPermanent.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule(null));

            // The ULS and accidental stresses below share one pattern: a getter through .Value, a
            // mandatory rule named after the quantity, and a greater-or-equal-to-zero rule.
            EluFcd = new ValidatableProperty<Pressure>(() => Model.UlsFcd.Value, null);
            EluFcd.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Fcd"), () => true));
            EluFcd.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule(null));

            EluFctd = new ValidatableProperty<Pressure>(() => Model.UlsFctd.Value, null);
            EluFctd.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Fctd"), () => true));
            EluFctd.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule(null));

            // Reads UlsAccFcd but reuses the Fcd label of EluFcd, so both properties produce
            // identical mandatory message text.
            ElaFcd = new ValidatableProperty<Pressure>(() => Model.UlsAccFcd.Value, null);
            ElaFcd.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Fcd"), () => true));
            ElaFcd.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule(null));

            // Reads UlsAccFctd under the same Fctd label as EluFctd, with the same effect on
            // messages.
            ElaFctd = new ValidatableProperty<Pressure>(() => Model.UlsAccFctd.Value, null);
            ElaFctd.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Fctd"), () => true));
            ElaFctd.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule(null));

            // Fck, Fctm, Fctk005 and Fckstar follow that pattern too. No rule here relates them to
            // one another or to the design stresses.
            Fck = new ValidatableProperty<Pressure>(() => Model.Fck.Value, null);
            Fck.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Fck"), () => true));
            Fck.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule(null));

            Fctm = new ValidatableProperty<Pressure>(() => Model.Fctm.Value, null);
            Fctm.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Fctm"), () => true));
            Fctm.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule(null));

            Fctk005 = new ValidatableProperty<Pressure>(() => Model.Fctk005.Value, null);
            // The label shown to users is written Fctk 0.05, while the property is named Fctk005.
            Fctk005.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Fctk 0.05"), () => true));
            Fctk005.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule(null));

            // The model member FckStar is exposed here as Fckstar, and messages label it F*ck.
            Fckstar = new ValidatableProperty<Pressure>(() => Model.FckStar.Value, null);
            Fckstar.Validations.Add(new PressureMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "F*ck"), () => true));
            Fckstar.Validations.Add(new PressureGreaterOrEqualToZeroValidationRule(null));
        }
    }
}
