/*
 * Presents one positioned longitudinal bar line: its number, edge distance, angle Alpha and bar
 * type. The constructor stamps the line number onto the model bar; derived classes assign the
 * observable wrapper _bar and implement Notify and GetValidatable. Unlike the zone and bar-group
 * view models, Refresh validates on the calling thread.
 */
using CommonServiceLocator;
using Providers.DataFormater;
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Shared;
using System.Collections.ObjectModel;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.ObservableModels.CircularCage;

namespace ViewModels.ViewModel.CircularCage;

public abstract class PositionedBarTypeViewModel : UndoableDataVm<IScageFile>, IPositionedBarTypeViewModel
{
    /// <summary>
    /// Assigned by derived classes; EdgeDistance, Alpha, Refresh and ManagedDispose read it.
    /// </summary>
    protected IObservablePositionedBarType _bar;
    protected readonly IPositionedBarType _modelBar;

    public PositionedBarTypeViewModel(int lineNb, IPositionedBarType bar, IScageFile context) : base(context)
    {
        _modelBar = bar;
        // Overwrites the model bar's Number, so the number shown is whatever the creating code
        // passes in.
        _modelBar.Number = lineNb;
        BarTypes = new ObservableCollection<string>(ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypes());
    }

    public int Number => _modelBar.Number;
    public IObservableProperty<Length> EdgeDistance => _bar.EdgeDistance;
    public IObservableProperty<Angle> Alpha => _bar.Alpha;
    public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

    public ObservableCollection<string> BarTypes { get; private set; }

    public string BarType
    {
        get => _modelBar.BarType?.Name;
        set
        {
            if (value == null)
                return;

            _modelBar.BarType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(value);
            Notify();
        }
    }

    public string LengthUnit => MeterLengthDataFormater.GetUnit(_context.ProjectInfos.UnitSystem) ?? "";

    public override void Refresh()
    {
        base.Refresh();
        // Validates on the calling thread without raising change events, before the properties are
        // re-raised.
        _bar.Validate(fireOnChangedEvent: false);
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(EdgeDistance));
        OnPropertyChanged(nameof(Alpha));
        OnPropertyChanged(nameof(BarType));
        OnPropertyChanged(nameof(LengthUnit));
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        if (_bar is IDisposable b)
        {
            b.Dispose();
        }
    }

    protected abstract IValidatablePositionedBarType GetValidatable();
    protected abstract void Notify();
}
