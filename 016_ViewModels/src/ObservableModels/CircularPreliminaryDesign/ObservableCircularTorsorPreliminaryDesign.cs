/*
 * Presents a circular load torsor for preliminary design as five observable values. N, Vx and Vy
 * pass straight through to Model.CircularTorsor. Each bending moment is stored in the torsor as a
 * positive part and a negative part, but it is shown as one signed torque. The getter folds the
 * two parts into a single value and the setter splits a signed value back into them, so a read
 * after a write returns what was written. Every property validates through Validate(true) and its
 * own entry on the validatable model.
 */
using Providers.Validation.ModelValidation.CircularPreliminaryDesign;
using ScageBusinessLibrary.Loads;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.CircularPreliminaryDesign
{
    public class ObservableCircularTorsorPreliminaryDesign
    : ObservableModel<ICircularTorsorPreliminaryDesign, IValidatableCircularTorsorPreliminaryDesign>
    , IObservableCircularTorsorPreliminaryDesign
    {
        public IObservableProperty<Force> N { get; }
        public IObservableProperty<Torque> Mx { get; }
        public IObservableProperty<Torque> My { get; }
        public IObservableProperty<Force> Vx { get; }
        public IObservableProperty<Force> Vy { get; }

        public ObservableCircularTorsorPreliminaryDesign(
            ICircularTorsorPreliminaryDesign model, 
            Action onChanged, 
            IValidatableCircularTorsorPreliminaryDesign validatableModel
        ) : base(model, onChanged, validatableModel)
        {
            // Model.CircularTorsor is looked up on every read and write, so the property follows
            // whichever torsor object the model holds at that moment.
            N = CreateObservableProperty(
                () => Model.CircularTorsor.N,
                v => Model.CircularTorsor.N = v,
                () => Validate(true),
                () => _validatableModel.N
            );

            // Mx is validated as one signed value against the single Mx entry, not against its
            // positive and negative parts separately.
            Mx = CreateObservableProperty(
                () =>
                {
                    // The positive part is checked first. If both parts are non-zero, for example
                    // MxPos 5 kN·m and MxNeg -3 kN·m, the read returns 5 kN·m.
                    if(Model.CircularTorsor.MxPos > Torque.Zero) { return Model.CircularTorsor.MxPos; }

                    if(Model.CircularTorsor.MxNeg < Torque.Zero) { return Model.CircularTorsor.MxNeg; }

                    // Both sides exactly zero reads as zero; any other combination that reaches
                    // here also reads as zero (UnitsNet 5 takes no NaN).
                    if(Model.CircularTorsor.MxNeg.KilonewtonMeters == Torque.Zero.KilonewtonMeters && 
                        Model.CircularTorsor.MxPos.KilonewtonMeters == Torque.Zero.KilonewtonMeters)
                    {
                        return Torque.Zero;
                    }
                    
                    return Torque.Zero;
                },
                v => 
                {
                    // Writing one side always zeroes the other, so at most one part is non-zero:
                    // setting -4 kN·m stores MxPos 0 and MxNeg -4 kN·m, which the getter then
                    // returns as -4 kN·m.
                    if(v > Torque.Zero)
                    {
                        Model.CircularTorsor.MxPos = v;
                        Model.CircularTorsor.MxNeg = Torque.Zero;
                    }
                    else if(v < Torque.Zero)
                    {
                        Model.CircularTorsor.MxPos = Torque.Zero;
                        Model.CircularTorsor.MxNeg = v;
                    }
                    else if(v.KilonewtonMeters == Torque.Zero.KilonewtonMeters)
                    {
                        Model.CircularTorsor.MxPos = Torque.Zero;
                        Model.CircularTorsor.MxNeg = Torque.Zero;
                    }
                    else
                    {
                        Model.CircularTorsor.MxPos = Torque.Zero;
                        Model.CircularTorsor.MxNeg = Torque.Zero;
                    }
                },
                () => Validate(true),
                () => _validatableModel.Mx
            );

            // My follows the same fold and split rules as Mx, using MyPos and MyNeg and its own My
            // validation entry.
            My = CreateObservableProperty(
                () =>
                {
                    if(Model.CircularTorsor.MyPos > Torque.Zero) { return Model.CircularTorsor.MyPos; }

                    if(Model.CircularTorsor.MyNeg < Torque.Zero) { return Model.CircularTorsor.MyNeg; }

                    if(Model.CircularTorsor.MyNeg.KilonewtonMeters == Torque.Zero.KilonewtonMeters && 
                        Model.CircularTorsor.MyPos.KilonewtonMeters == Torque.Zero.KilonewtonMeters)
                    {
                        return Torque.Zero;
                    }
                    
                    return Torque.Zero;
                },
                v => 
                {
                    if(v > Torque.Zero)
                    {
                        Model.CircularTorsor.MyPos = v;
                        Model.CircularTorsor.MyNeg = Torque.Zero;
                    }
                    else if(v < Torque.Zero)
                    {
                        Model.CircularTorsor.MyPos = Torque.Zero;
                        Model.CircularTorsor.MyNeg = v;
                    }
                    else if(v.KilonewtonMeters == Torque.Zero.KilonewtonMeters)
                    {
                        Model.CircularTorsor.MyPos = Torque.Zero;
                        Model.CircularTorsor.MyNeg = Torque.Zero;
                    }
                    else
                    {
                        Model.CircularTorsor.MyPos = Torque.Zero;
                        Model.CircularTorsor.MyNeg = Torque.Zero;
                    }
                },
                () => Validate(true),
                () => _validatableModel.My
            );

            // The shear forces, like N, are held in a single torsor field each, so no splitting
            // into parts is needed.
            Vx = CreateObservableProperty(
                () => Model.CircularTorsor.Vx,
                v => Model.CircularTorsor.Vx = v,
                () => Validate(true),
                () => _validatableModel.Vx
            );

            Vy = CreateObservableProperty(
                () => Model.CircularTorsor.Vy,
                v => Model.CircularTorsor.Vy = v,
                () => Validate(true),
                () => _validatableModel.Vy
            );
        }
    }
}
