/*
 * Checks one pile torsor by wrapping each of its five components in a validatable property that
 * carries a mandatory rule. Forces are read straight from the model's circular torsor. Each moment
 * comes from a positive and a negative value that GetMoment merges into the one value the rule
 * sees.
 */
using ScageBusinessLibrary.Loads;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularPreliminaryDesign
{
    /// <summary>
    /// Every component of a pile torsor must be given. A moment reads as its positive side when
    /// positive, else as its negative side.
    /// </summary>
    public class ValidatableCircularTorsorPreliminaryDesign : ValidatableModel<ICircularTorsorPreliminaryDesign>, IValidatableCircularTorsorPreliminaryDesign
    {
        public IValidatableProperty<Force> N { get; }
        public IValidatableProperty<Torque> Mx { get; }
        public IValidatableProperty<Torque> My { get; }
        public IValidatableProperty<Force> Vx { get; }
        public IValidatableProperty<Force> Vy { get; }

        public ValidatableCircularTorsorPreliminaryDesign(ICircularTorsorPreliminaryDesign model) : base(model)
        {
            N = new ValidatableProperty<Force>(() => Model.CircularTorsor.N);
            N.Validations.Add(new ForceMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "N"), () => true));

            // Both sides are read inside the lambda when the rule runs, so later edits to either
            // side change what is checked.
            Mx = new ValidatableProperty<Torque>(() => GetMoment(Model.CircularTorsor.MxPos, Model.CircularTorsor.MxNeg));
            Mx.Validations.Add(new TorqueMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Mx"), () => true));

            My = new ValidatableProperty<Torque>(() => GetMoment(Model.CircularTorsor.MyPos, Model.CircularTorsor.MyNeg));
            My.Validations.Add(new TorqueMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "My"), () => true));

            Vx = new ValidatableProperty<Force>(() => Model.CircularTorsor.Vx);
            Vx.Validations.Add(new ForceMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Vx"), () => true));

            Vy = new ValidatableProperty<Force>(() => Model.CircularTorsor.Vy);
            Vy.Validations.Add(new ForceMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "Vy"), () => true));
        }

        /// <summary>
        /// Example: MxPos 30 kN·m with MxNeg -50 kN·m gives 30. MxPos 0 with MxNeg -50 gives -50,
        /// because a zero positive side does not count as above zero. A negative positive side is
        /// never returned.
        /// </summary>
        private static Torque GetMoment(Torque positive, Torque negative)
        {
            return positive > Torque.Zero ? positive : negative;
        }
    }
}
