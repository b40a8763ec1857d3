/*
 * Presents one transversal zone of a circular cage: its top level, spacing, number of bars and
 * ring bar type, plus a validation summary. The constructor creates the observable wrapper once
 * through the derived CreateObservableZone and loads the bar type names from the provider. Setters
 * for the bar count and bar type write straight into the model, then call the derived Notify and
 * Refresh. Refresh revalidates in a background task and re-raises the bound properties.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using Providers.DataFormater;
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Shared;
using System.Collections.ObjectModel;
using System.Windows.Media;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.ObservableModels.CircularCage;
using ViewModels.ViewModel.Cage;

namespace ViewModels.ViewModel.CircularCage;

public abstract class CircularTransversalZoneViewModel : UndoableDataVm<IScageFile>, ICircularTransversalZoneViewModel
{
    /// <summary>
    /// Set by CreateObservableZone in the constructor; validation, Ztop and Spacing all read
    /// through it.
    /// </summary>
    protected IObservableCircularTransversalZone _transversalZone;
    /// <summary>
    /// Choices offered for the number of bars: one or two.
    /// </summary>
    public ObservableCollection<int> NumberOfBarsValues { get; } = [1, 2];

    public CircularTransversalZoneViewModel(ICircularTransversalZone zone, IScageFile context) : base(context)
    {
        TransversalZone = zone;
        // Called from this base constructor, so the override runs before any derived constructor
        // body and can only use state that exists at that point.
        CreateObservableZone();
        BarTypes = new ObservableCollection<string>(ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypes());
    }

    private IProjectInfos ProjectInfos => _context.ProjectInfos;
    public string Errors => IsValid ? "Ok" : _transversalZone.AllErrorsInOne;
    public Brush ErrorColor => IsValid ? Brushes.Green : Brushes.OrangeRed;
    public bool IsValid => _transversalZone.IsValid;
    public ICircularTransversalZone TransversalZone { get; }

    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;
    public IObservableProperty<Length> Ztop => _transversalZone.Ztop;
    public IObservableProperty<Length> Spacing => _transversalZone.Spacing;
    public string LengthUnit => MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
    /// <summary>
    /// E.g. a zone with 5 levels and a localized word "Levels" gives "5 levels".
    /// </summary>
    public string LevelsCountText => $"{_transversalZone.Model.GetTransversalLevels().Count} {LocalizationProvider.Get("Levels").ToLowerInvariant()}";

    public int SelectedNumberOfBars
    {
        get => TransversalZone.NumberOfBars;
        set
        {
            // Picking the current value again does nothing, so no Notify or revalidation happens.
            if (value == TransversalZone.NumberOfBars)
            {
                return;
            }
            TransversalZone.NumberOfBars = value;
            Notify();
            Refresh();
        }
    }

    public ObservableCollection<string> BarTypes { get; private set; }

    public string BarType
    {
        // Null when the ring has no bar type.
        get => TransversalZone.Ring.BarType?.Name;
        set
        {
            // A null selection is ignored rather than clearing the ring's bar type.
            if (value == null)
            { return; }

            TransversalZone.Ring.BarType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(value);
            Notify();
            Refresh();
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        // Validation runs on a background task without change events; the error properties are
        // raised when it completes, the others immediately.
        Task.Run(() => _transversalZone.Validate(fireOnChangedEvent: false))
           .ContinueWith(t =>
           {
               OnPropertyChanged(nameof(Errors));
               OnPropertyChanged(nameof(ErrorColor));
               OnPropertyChanged(nameof(IsValid));
           });
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(Ztop));
        OnPropertyChanged(nameof(Spacing));
        OnPropertyChanged(nameof(SelectedNumberOfBars));
        OnPropertyChanged(nameof(BarType));
        OnPropertyChanged(nameof(LevelsCountText));
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        // Disposes the wrapper's Ztop and Spacing when they are disposable.
        if (Ztop is IDisposable ztop)
        {
            ztop.Dispose();
        }
        if (Spacing is IDisposable spacing)
        {
            spacing.Dispose();
        }
    }

    protected abstract void CreateObservableZone();
    protected abstract void Notify();
}
