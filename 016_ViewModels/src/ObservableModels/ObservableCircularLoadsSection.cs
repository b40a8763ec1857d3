/*
 * Exposes the two load torsors of a circular section, UlsTorsor and SlsTorsor, as observable
 * properties for editing and validation. Axial and shear forces map one-to-one onto torsor
 * members. Each bending moment is shown as a single signed value, which the model stores split
 * across a negative slot and a positive slot. Every property passes Validate(true) as its callback
 * and reads its result from the matching member of the validatable model.
 */
using ScageBusinessLibrary.Loads;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public class ObservableCircularLoadsSection
    : ObservableModel<ICircularLoadsSection, IValidatableCircularLoadSection>, IObservableCircularLoadsSection
{
    public IObservableProperty<Force> NUls { get; }
    public IObservableProperty<Torque> MxUls { get; }
    public IObservableProperty<Torque> MyUls { get; }
    public IObservableProperty<Force> VxUls { get; }
    public IObservableProperty<Force> VyUls { get; }
    public IObservableProperty<Force> NSls { get; }
    public IObservableProperty<Torque> MxSls { get; }
    public IObservableProperty<Torque> MySls { get; }


    public ObservableCircularLoadsSection(ICircularLoadsSection model, Action onChanged, 
        IValidatableCircularLoadSection validatableModel) : 
        base(model, onChanged,  validatableModel)
    {
        NUls = CreateObservableProperty(
            () => Model.UlsTorsor.N,
            n =>          { Model.UlsTorsor.N = n; },
            () => Validate(true),
            () => _validatableModel.NUls);

        // The getter prefers the negative slot: it returns MxNeg if that is nonzero and MxPos
        // otherwise, so zero in both slots reads as zero. If the model holds nonzero values in
        // both slots, only MxNeg is shown.
        MxUls = CreateObservableProperty(
            () => Model.UlsTorsor.MxNeg.Value != 0d? Model.UlsTorsor.MxNeg : Model.UlsTorsor.MxPos,
            torque =>
            { 
                // Writing splits by sign, so afterwards at most one slot holds a nonzero value.
                // For example, setting -12 kN·m stores MxNeg = -12 and MxPos = 0, and setting 0
                // clears both slots. The test uses the torque's value in its own unit, so the unit
                // does not change the branch.
                if (torque.Value < 0)
                {
                    Model.UlsTorsor.MxNeg = torque;
                    Model.UlsTorsor.MxPos = Torque.Zero;
                }
                else
                {
                    Model.UlsTorsor.MxNeg = Torque.Zero;
                    Model.UlsTorsor.MxPos = torque;
                }
            },
            () => Validate(true),
            () => _validatableModel.MxUls);

        // Same sign split as MxUls, applied to MyNeg and MyPos of the same torsor.
        MyUls = CreateObservableProperty(
            () => Model.UlsTorsor.MyNeg.Value != 0d? Model.UlsTorsor.MyNeg : Model.UlsTorsor.MyPos,
            torque =>
            { 
                if (torque.Value < 0)
                {
                    Model.UlsTorsor.MyNeg = torque;
                    Model.UlsTorsor.MyPos = Torque.Zero;
                }
                else
                {
                    Model.UlsTorsor.MyNeg = Torque.Zero;
                    Model.UlsTorsor.MyPos = torque;
                }
            },
            () => Validate(true),
            () => _validatableModel.MyUls);

        VxUls = CreateObservableProperty(
            () => Model.UlsTorsor.Vx,
            v =>         { Model.UlsTorsor.Vx = v; },
            () => Validate(true),
            () => _validatableModel.VxUls);

        VyUls = CreateObservableProperty(
            () => Model.UlsTorsor.Vy,
            v =>         { Model.UlsTorsor.Vy = v; },
            () => Validate(true),
            () => _validatableModel.VyUls);

        // The remaining properties repeat these patterns on SlsTorsor, with the same sign split
        // for MxSls and MySls.
        NSls = CreateObservableProperty(
            () => Model.SlsTorsor.N,
            n =>         { Model.SlsTorsor.N = n; },
            () => Validate(true),
            () => _validatableModel.NSls);

        MxSls = CreateObservableProperty(
            () =>Model.SlsTorsor.MxNeg.Value != 0d? Model.SlsTorsor.MxNeg : Model.SlsTorsor.MxPos,
            torque =>
            { 
                if (torque.Value < 0)
                {
                    Model.SlsTorsor.MxNeg = torque;
                    Model.SlsTorsor.MxPos = Torque.Zero;
                }
                else
                {
                    Model.SlsTorsor.MxNeg = Torque.Zero;
                    Model.SlsTorsor.MxPos = torque;
                }
            },
            () => Validate(true),
            () => _validatableModel.MxSls);

        MySls = CreateObservableProperty(
            () => Model.SlsTorsor.MyNeg.Value != 0d? Model.SlsTorsor.MyNeg : Model.SlsTorsor.MyPos,
            torque =>
            { 
                if (torque.Value < 0)
                {
                    Model.SlsTorsor.MyNeg = torque;
                    Model.SlsTorsor.MyPos = Torque.Zero;
                }
                else
                {
                    Model.SlsTorsor.MyNeg = Torque.Zero;
                    Model.SlsTorsor.MyPos = torque;
                }
            },
            () => Validate(true),
            () => _validatableModel.MySls);
    }
}
