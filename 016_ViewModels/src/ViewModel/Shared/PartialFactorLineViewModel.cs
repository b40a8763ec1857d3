/*
 * One row of partial safety factors, labelled by an enum value. It wraps the factor set in an
 * observable object with a validator, exposes GammaC, GammaS and AlphaE, and chooses which of them
 * are visible from the enum's type.
 */
using System;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;
using SydeNo.Localisation;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using ViewModels.ObservableModels;

namespace ViewModels.ViewModel.Shared;

public abstract class PartialFactorLineViewModel : UndoableDataVm<ScageBusinessLibrary.IScageFile>, IPartialFactorLineViewModel
{
    private readonly Enum _indentifier;
    private readonly IObservablePartialFactorSet _partialFactors;

    public PartialFactorLineViewModel(Enum indentifier, IPartialFactorSet partialFactors) : base(null)
    {
        _indentifier = indentifier;
        // The lambda calls the subclass's Notify whenever a wrapped factor changes.
        _partialFactors = new ObservablePartialFactorSet(partialFactors, () => Notify(),
            new Providers.Validation.ModelValidation.ValidatablePartialFactorSet(partialFactors));
    }

    public abstract void Notify();

    /// <summary>
    /// The label is the localized text keyed by the enum value's name.
    /// </summary>
    public string Indentifier => LocalizationProvider.Get(_indentifier.ToString());

    public IObservableProperty<double> GammaC => _partialFactors.GammaC;

    public IObservableProperty<double> GammaS => _partialFactors.GammaS;

    public IObservableProperty<double> AlphaE => _partialFactors.AlphaE;

    /// <summary>
    /// AlphaE is shown only for SLS situations and the gammas only for ULS situations; an
    /// identifier of any other enum type shows neither.
    /// </summary>
    public bool AlphaEIsVisible => _indentifier is EnumSlsSituation;
    public bool GammaVisible => _indentifier is EnumUlsSituation;

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        (_partialFactors as IDisposable)?.Dispose();
    }
}
