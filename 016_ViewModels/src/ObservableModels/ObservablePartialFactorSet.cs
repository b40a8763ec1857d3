/*
 * Exposes the three partial factors GammaS, GammaC and AlphaE of a factor set as editable double
 * properties. Each one reads and writes the model member of the same name. Each passes
 * Validate(true) as its callback and reads its validation result from the same-named member of the
 * validatable model.
 */
using ScageBusinessLibrary.CalcParameters;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using SydeNo.Validation;

namespace ViewModels.ObservableModels;

public class ObservablePartialFactorSet
    :ObservableModel<IPartialFactorSet, IValidatablePartialFactorSet>, IObservablePartialFactorSet
{
    public IObservableProperty<double> GammaS { get; }
    public IObservableProperty<double> AlphaE { get; }
    public IObservableProperty<double> GammaC { get; }

    public ObservablePartialFactorSet(IPartialFactorSet model, 
        Action onChanged,
        IValidatablePartialFactorSet validatableModel)
        : base(model, onChanged, validatableModel)
    {
        // The values are plain doubles, so no unit conversion happens between the property and the
        // model.
        GammaS = CreateObservableProperty(
            () => Model.GammaS,
            value =>         { Model.GammaS = value; },
            () => Validate(true),
            () => _validatableModel.GammaS);

        GammaC = CreateObservableProperty(
            () => Model.GammaC,
            value =>         { Model.GammaC = value; },
            () => Validate(true),
            () => _validatableModel.GammaC);

        AlphaE = CreateObservableProperty(
            () => Model.AlphaE,
            value =>         { Model.AlphaE = value; },
            () => Validate(true),
            () => _validatableModel.AlphaE);
    }
}
