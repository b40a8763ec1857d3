/*
 * Validates one circular load section. Eight properties expose the ULS and SLS force and moment
 * values of the section's two torsors. Each carries one mandatory rule whose message joins the
 * component letter and the localised limit-state word. Each moment axis is reduced to a single
 * value by preferring the negative component when it is non-zero.
 */
using ScageBusinessLibrary.Loads;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation
{
    public class ValidatableCircularLoadSection : ValidatableModel<ICircularLoadsSection>, IValidatableCircularLoadSection
    {
        public IValidatableProperty<UnitsNet.Force> NUls { get; }

        public IValidatableProperty<UnitsNet.Torque> MxUls { get; }

        public IValidatableProperty<UnitsNet.Torque> MyUls { get; }

        public IValidatableProperty<UnitsNet.Force> VxUls { get; }

        public IValidatableProperty<UnitsNet.Force> VyUls { get; }

        public IValidatableProperty<UnitsNet.Force> NSls { get; }

        public IValidatableProperty<UnitsNet.Torque> MxSls { get; }

        public IValidatableProperty<UnitsNet.Torque> MySls { get; }
        public ValidatableCircularLoadSection(ICircularLoadsSection model) : base(model)
        {
            // ULS covers N, Mx, My, Vx and Vy. SLS below covers only N, Mx and My, so no shear
            // value is validated for SLS.
            NUls = new ValidatableProperty<UnitsNet.Force>(() => Model.UlsTorsor.N);
            NUls.Validations.Add(new ForceMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "N " + LocalizationProvider.Get("Uls")), () => true));

            // The negative moment wins whenever its raw Value is non-zero; otherwise the positive
            // one is used. With MxNeg 0 and MxPos 120 the result is 120. With MxNeg -80 and MxPos
            // 120 it is -80. If both are zero, the zero MxPos is what the mandatory rule receives.
            MxUls = new ValidatableProperty<UnitsNet.Torque>(() => Model.UlsTorsor.MxNeg.Value != 0 ? Model.UlsTorsor.MxNeg : Model.UlsTorsor.MxPos);
            MxUls.Validations.Add(new TorqueMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Mx " + LocalizationProvider.Get("Uls")), () => true));

            // Same negative-first choice as Mx, applied to the My components of the ULS torsor.
            MyUls = new ValidatableProperty<UnitsNet.Torque>(() => Model.UlsTorsor.MyNeg.Value != 0 ? Model.UlsTorsor.MyNeg : Model.UlsTorsor.MyPos);
            MyUls.Validations.Add(new TorqueMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "My " + LocalizationProvider.Get("Uls")), () => true));

            VxUls = new ValidatableProperty<UnitsNet.Force>(() => Model.UlsTorsor.Vx);
            VxUls.Validations.Add(new ForceMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Vx " + LocalizationProvider.Get("Uls")), () => true));

            VyUls = new ValidatableProperty<UnitsNet.Force>(() => Model.UlsTorsor.Vy);
            VyUls.Validations.Add(new ForceMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Vy " + LocalizationProvider.Get("Uls")), () => true));

            NSls = new ValidatableProperty<UnitsNet.Force>(() => Model.SlsTorsor.N);
            NSls.Validations.Add(new ForceMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "N " + LocalizationProvider.Get("Sls")), () => true));

            // The SLS moments repeat the ULS selection on the SLS torsor, so a non-zero negative
            // SLS moment always hides the positive one.
            MxSls = new ValidatableProperty<UnitsNet.Torque>(() => Model.SlsTorsor.MxNeg.Value != 0 ? Model.SlsTorsor.MxNeg : Model.SlsTorsor.MxPos);
            MxSls.Validations.Add(new TorqueMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Mx " + LocalizationProvider.Get("Sls")), () => true));

            MySls = new ValidatableProperty<UnitsNet.Torque>(() => Model.SlsTorsor.MyNeg.Value != 0 ? Model.SlsTorsor.MyNeg : Model.SlsTorsor.MyPos);
            MySls.Validations.Add(new TorqueMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "My " + LocalizationProvider.Get("Sls")), () => true));
        }
    }
}
