/*
 * Presents one longitudinal bar group of a circular cage to the view and lets the user add, remove
 * or regenerate its lines. It keeps a list of per-line view models in BarItems alongside the
 * model's own BarItems list. Derived classes supply the observable wrapper, the calculation
 * parameters, the line view models and the change notification through the abstract members.
 * InitBars builds the lines from the model, or seeds one default line when the model has none.
 * ShowWizard hands a copy of the creation wizard to a dialog and, on confirmation, replaces the
 * lines with generated ones; Refresh rebuilds the wrapper, revalidates it and re-raises the
 * display properties.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Shared;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels.CircularCage;

namespace ViewModels.ViewModel.CircularCage;

public abstract class CircularLongitudinalBarViewModel : UndoableDataVm<IScageFile>, ICircularLongitudinalBarViewModel
{
    private ICommand _showWizardCommand;
    /// <summary>
    /// Observable wrapper around the model, replaced by each CreateObservableBar call; Errors,
    /// IsValid, Ztop, Zbottom, BarCount and Height all read through it.
    /// </summary>
    protected IObservableCircularLongitudinalBar _longitudinalBar;
    /// <summary>
    /// Owner-supplied predicate deciding whether this group is the selected one; IsSelected falls
    /// back to false when it is null.
    /// </summary>
    private readonly Func<CircularLongitudinalBarViewModel, bool> _isSelected;
    private ICommand _addLineCommand;
    private ICommand _removeLineCommand;

    public ObservableCollection<IPositionedBarTypeViewModel> BarItems { get; protected set; } = [];

    public CircularLongitudinalBarViewModel(ICircularLongitudinalBar longitudinalBar, IScageFile scageFile,
        Func<CircularLongitudinalBarViewModel, bool> isSelected) : base(scageFile)
    {
        _isSelected = isSelected;
        LongitudinalBar = longitudinalBar;
    }

    protected void InitBars()
    {
        // Runs first because the lines below read _longitudinalBar.Model, so the override has to
        // assign _longitudinalBar.
        CreateObservableBar();

        // Previous line view models are disposed before the list is cleared, so repeated calls
        // release the old ones.
        foreach (var existing in BarItems)
        {
            existing.Dispose();
        }

        BarItems.Clear();

         // An empty model gets one default line with the bar type named "HA16"; its view model is
         // added before the model entry, in the same order AddLine uses.
         if (LongitudinalBar.BarItems.Count == 0)
        {
            var newPositionedBar = new PositionedBarType(CalcParameters.CircularSectionGeometry,
                LongitudinalBar.ParentCircularCage,
                LongitudinalBar,
                ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName("HA16"));
            AddDesign(newPositionedBar);
            _longitudinalBar.Model.BarItems.Add(newPositionedBar);
        }
        else
        {
            // One line view model per model bar, in the model's order, so BarItems index i matches
            // model bar i; RemoveLine relies on this.
            foreach (var line in LongitudinalBar.BarItems)
            {
                var bar = CreateLine(line);
                bar.ConnectMessaging();
                BarItems.Add(bar);
            }
        }
        Refresh();
    }

    public abstract void Notify();

    public string Errors => IsValid ? "Ok" : _longitudinalBar.AllErrorsInOne;

    public Brush ErrorColor => IsValid ? Brushes.Green : Brushes.OrangeRed;
    public bool IsValid => _longitudinalBar.IsValid;

    public ILongitudinalBarWizardViewModel CreationWizard { get; set; }
    public ICommand ShowWizardCommand => _showWizardCommand ??= new RelayCommand<Window>((x) => ShowWizard(x));
    private void ShowWizard(Window window)
    {
        // The dialog edits a copy, so the model's wizard is untouched unless the user confirms;
        // CreationWizard must be assigned before this runs.
        CreationWizard.LongitudinalBarWizard = LongitudinalBar.CreationWizard.GetCopy();
        CreationWizard.Load(window);
        // The callback is attached only once; later calls reuse it, which works because it reads
        // the current CreationWizard and LongitudinalBar through this instance.
        CreationWizard.CloseActionCallback ??= new Action<MessageBoxResult>(x =>
        {
            if (x == MessageBoxResult.Cancel)
                return;

            // Any non-cancel result stores a fresh copy of the edited wizard on the model, even
            // when the validation below fails.
            LongitudinalBar.CreationWizard = CreationWizard.LongitudinalBarWizard.GetCopy();

            // Bars are regenerated only when the stored wizard validates; otherwise the existing
            // lines stay, but Notify still runs.
            if (new ValidatableCircularLongitudinalBarWizard(LongitudinalBar.CreationWizard, CalcParameters, () => GetMinimalDistanceWithWall(), _context.ProjectInfos).Validate())
            {
                LongitudinalBar.CreateBarsUsingWizard(CalcParameters.CircularSectionGeometry);
                // The view list is rebuilt from the regenerated model list so both stay aligned
                // index by index.
                foreach (var line in BarItems)
                {
                    line.Dispose();
                }
                BarItems.Clear();
                foreach (var line in LongitudinalBar.BarItems)
                {
                    AddDesign(line);
                }
            }
            Notify();
        });
        // The dialog opens through the messenger only after the callback is in place.
        ServiceLocator.Current.GetInstance<IMessenger>()
            .Send(new OnOpenDialogMessage(CreationWizard, window, true, true, false, false, null));
    }

    protected IProjectInfos ProjectInfos => _context.ProjectInfos;

    public ICircularLongitudinalBar LongitudinalBar { get; }
    public IObservableProperty<Length> Ztop => _longitudinalBar.Ztop;
    public IObservableProperty<Length> Zbottom => _longitudinalBar.Zbottom;
    public bool IsSelected => _isSelected?.Invoke(this) ?? false;
    /// <summary>
    /// Counts model bars, not line view models.
    /// </summary>
    public int BarCount => _longitudinalBar.Model.BarItems.Count;
    public Length Height => _longitudinalBar.Model.GetHeight();
    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;
    /// <summary>
    /// Unit symbol for the project's unit system, or an empty string when the formatter has none.
    /// </summary>
    public string LengthUnit => MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
    public string CentimeterLengthUnit => CentimeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";

    public ICommand AddLineCommand => _addLineCommand ??= new RelayCommand(() => AddLine());
    public ICommand RemoveLineCommand => _removeLineCommand ??= new RelayCommand<IPositionedBarTypeViewModel>((x) => RemoveLine(x));
    protected void RemoveLine(IPositionedBarTypeViewModel line)
    {
        // The view-model index doubles as the model index, e.g. removing the third line (idx 2)
        // removes model bar 2; a line not in the list is ignored.
        var idx = BarItems.IndexOf(line);
        if (idx == -1)
        {
            return;
        }
        line.Dispose();
        BarItems.Remove(line);
        _longitudinalBar.Model.BarItems.RemoveAt(idx);
        line.Dispose();
        OnPropertyChanged(nameof(BarItems));
        Notify();
    }

    protected void AddLine()
    {
        // New lines start with the "HA16" bar type and are appended at the end of both lists.
        var newPositionedBar = new PositionedBarType(CalcParameters.CircularSectionGeometry,
            LongitudinalBar.ParentCircularCage,
            LongitudinalBar,
            ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName("HA16"));
        AddDesign(newPositionedBar);
        _longitudinalBar.Model.BarItems.Add(newPositionedBar);
        Notify();
    }

    private void AddDesign(IPositionedBarType fromParams)
    {
        var newPositionedBarViewModel = CreateLine(fromParams);
        newPositionedBarViewModel.ConnectMessaging();
        BarItems.Add(newPositionedBarViewModel);
    }

    public override void Refresh()
    {
        base.Refresh();
        CreateObservableBar();
        // Validation runs on a background task without change events; Errors, ErrorColor and
        // IsValid are raised only in the continuation after it finishes, while the other
        // properties are raised immediately.
        Task.Run(() => _longitudinalBar.Validate(fireOnChangedEvent: false))
            .ContinueWith(t =>
            {
                OnPropertyChanged(nameof(Errors));
                OnPropertyChanged(nameof(ErrorColor));
                OnPropertyChanged(nameof(IsValid));
            });
        OnPropertyChanged(nameof(Ztop));
        OnPropertyChanged(nameof(Zbottom));
        OnPropertyChanged(nameof(BarCount));
        OnPropertyChanged(nameof(Height));
        OnPropertyChanged(nameof(IsSelected));
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(CentimeterLengthUnit));

        foreach (var design in BarItems)
        {
            design.Refresh();
        }
    }

    protected abstract Length GetMinimalDistanceWithWall();
    protected abstract ICalculationParameters CalcParameters { get; }

    protected abstract IPositionedBarTypeViewModel CreateLine(IPositionedBarType fromParams);

    protected abstract void CreateObservableBar();

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        // Disposes the line view models and, when they are disposable, the current wrapper's Ztop
        // and Zbottom.
        foreach (var bar in BarItems)
        {
            bar.Dispose();
        }
        if (Zbottom is IDisposable zbottom)
        {
            zbottom.Dispose();
        }
        if (Ztop is IDisposable ztop)
        {
            ztop.Dispose();
        }
    }
}
