/*
 * Backs the dialog that generates the longitudinal bars of a circular cage from the values N,
 * Position and AlphaZero and a bar type. The caller assigns LongitudinalBarWizard, a copy of the
 * model's wizard, then calls Load, which wraps it in an observable object with a validator; until
 * then N, Position and AlphaZero are null. The fixed texts, sizes and OK/Cancel buttons describe
 * the dialog to the host that shows it, and CloseActionCallback receives the result.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Shared;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.Shared;
using ViewModels.ObservableModels.CircularCage;
using Providers.Validation.ModelValidation.CircularCage;

namespace ViewModels.ViewModel.CircularCage;

public abstract class LongitudinalBarWizardViewModel : UndoableDataVm<IScageFile>, ILongitudinalBarWizardViewModel
{
    /// <summary>
    /// Null until Load; each Load disposes and replaces it.
    /// </summary>
    private IObservableLongitudinalBarWizard _observableBar;

    public LongitudinalBarWizardViewModel(IScageFile context) : base(context)
    {
        BarTypes = new ObservableCollection<string>(ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypes());
    }

    public ICircularLongitudinalBarWizard LongitudinalBarWizard { get; set; }
    /// <summary>
    /// These three read null before Load, hence the null-conditional access.
    /// </summary>
    public IObservableProperty<int> N => _observableBar?.N;
    public IObservableProperty<Length> Position => _observableBar?.Position;
    public IObservableProperty<Angle> AlphaZero => _observableBar?.AlphaZero;

    public ObservableCollection<string> BarTypes { get; private set; }

    public string BarType
    {
        // Requires LongitudinalBarWizard to be assigned before the view reads it.
        get => LongitudinalBarWizard.BarType?.Name;
        set
        {
            if (value == null)
            { return; }

            // Writes only to the wizard copy; the model changes only when the owner copies it back
            // on close.
            LongitudinalBarWizard.BarType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(value);
            Refresh();
        }
    }

    public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

    public string Title => LocalizationProvider.Get("LongitunalBarCreationWizard");
    public string OkText => LocalizationProvider.Get("Generate");
    public bool OkEnabled => true;
    /// <summary>
    /// Empty texts for the buttons that OKCancel does not show.
    /// </summary>
    public string YesText => "";
    public string NoText => "";
    public string CancelText => LocalizationProvider.Get("Cancel");

    /// <summary>
    /// Fixed dialog size of 450 by 270.
    /// </summary>
    public double Width => 450;
    public double MinWidth => 450;
    public double Height => 270;
    public double MinHeight => 270;
    public bool IsOpened { get; set; }
    public System.Windows.MessageBoxButton? MessageBoxButton => System.Windows.MessageBoxButton.OKCancel;

    public Action<MessageBoxResult> CloseActionCallback { get; set; }

    public ICommand CloseCommand { get; set; }

    /// <summary>
    /// Wraps the wizard copy the caller assigned in a new observable wrapper (the previous one is
    /// disposed), validated against the section and the minimal distance to the wall.
    /// </summary>
    public void Load(Window window)
    {
        (_observableBar as IDisposable)?.Dispose();
        // Refresh is handed to the wrapper, and the minimal wall distance is passed as a delegate
        // rather than as a value.
        _observableBar = new ObservableLongitudinalBarWizard(LongitudinalBarWizard, Refresh,
            new ValidatableCircularLongitudinalBarWizard(LongitudinalBarWizard, CalcParameters, () => GetMinimalDistanceWithWall(), _context.ProjectInfos));
        // Raises the property changes so the view binds to the new wrapper's properties.
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(N));
        OnPropertyChanged(nameof(Position));
        OnPropertyChanged(nameof(AlphaZero));
        OnPropertyChanged(nameof(BarType));
    }

    protected abstract ICalculationParameters CalcParameters { get; }
    protected abstract Length GetMinimalDistanceWithWall();

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        // Disposes the wrapper's properties and then the wrapper itself; each check also skips the
        // null values seen before Load.
        if (N is IDisposable n && n is not null)
        {
            n.Dispose();
        }
        if (Position is IDisposable position && position is not null)
        {
            position.Dispose();
        }
        if (AlphaZero is IDisposable alphaZero && alphaZero is not null)
        {
            alphaZero.Dispose();
        }
        if (_observableBar is IDisposable observableBar && observableBar is not null)
        {
            observableBar.Dispose();
        }
    }
}
