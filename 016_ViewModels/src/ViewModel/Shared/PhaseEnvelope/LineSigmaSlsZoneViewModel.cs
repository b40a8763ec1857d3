/*
 * Wraps one sigma SLS zone in an observable, validating model and exposes its level, Wk and sigma
 * values as bindable properties read from that wrapper. The constructor builds the validator from
 * the current case's calculation parameters and runs a first validation, and disposal releases the
 * wrapper.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using System;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.ObservableModels;
using Providers.Validation.ModelValidation;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope;
public class LineSigmaSlsZoneViewModel : UndoableDataVm<IScageFile>, ILineSigmaSlsZoneViewModel
{
    public IObservableSigmaSlsZone ValidatableSigmaSlsZone { get; }

    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;
    private IProjectInfos ProjectInfos => _context.ProjectInfos;

    public LineSigmaSlsZoneViewModel(ISigmaSlsZone sigmaSlsZone, IScageFile scageFile, Action onChanged) : base(scageFile)
    {
        // onChanged is handed to the observable wrapper; ProjectInfos is read through _context
        // after the base constructor has run.
        ValidatableSigmaSlsZone = new ObservableSigmaSlsZone(sigmaSlsZone, onChanged, new ValidatableSigmaSlsZone(sigmaSlsZone, scageFile.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters, validateSigmaZones: true), ProjectInfos);
        ValidatableSigmaSlsZone.Validate(false);
    }

    public override void Refresh()
    {
        // UnitSystem is computed from ProjectInfos, so it is re-announced after Update.
        Update();

        OnPropertyChanged(nameof(UnitSystem));
    }

    public IObservableProperty<Length> Level => ValidatableSigmaSlsZone.Level;
    public IObservableProperty<Length> WkMax => ValidatableSigmaSlsZone.WkMax;
    public IObservableProperty<Length> WkMaxLeft => ValidatableSigmaSlsZone.WkMaxLeft;
    public IObservableProperty<Length> WkMaxRight => ValidatableSigmaSlsZone.WkMaxRight;
    public IObservableProperty<Pressure> SigmaSls => ValidatableSigmaSlsZone.SigmaSls;
    public IObservableProperty<Pressure> SigmaSlsLeft => ValidatableSigmaSlsZone.SigmaSlsLeft;
    public IObservableProperty<Pressure> SigmaSlsRight => ValidatableSigmaSlsZone.SigmaSlsRight;

    protected override void ManagedDispose()
    {
        base.ManagedDispose();

        // Disposed only when the wrapper implements IDisposable.
        if (ValidatableSigmaSlsZone is IDisposable disp)
            disp.Dispose();
    }
}
