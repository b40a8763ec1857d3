/*
 * Backs the editing card for the rectangular cage of the current project case: its properties, its
 * cage elements and concreting columns, and importing a cage from another case. The model cage and
 * its properties are wrapped in observable, validating wrappers, and their edits call
 * RefreshValues, which broadcasts a cage DataChangedMessage. The element and column lists are
 * rebuilt from the model after every add, clone or remove, and old child view models are disposed
 * first. The selected element is stored on the model, not here, and a null selection means the
 * cage property panel is shown. SetDatas rebinds everything after the file changes, while Refresh
 * and RefreshResults re-raise notifications and run validation on background tasks.
 */
#nullable enable
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using Providers.Module2;
using Providers.Validation;
using Providers.Validation.ModelValidation.Cage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using SydeNo.Localisation;
using SydeNo.InteractiveDrawing.Utils;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels.Cage;
using ViewModels.Shared;
using ViewModels.ViewModel.Cards;
using ViewModels.ViewModel.Project;
using ViewModels.Helpers;
using Unity;
using CommonServiceLocator;
using SydeNo;


namespace ViewModels.ViewModel.Cage;

public class CageEditorViewModel : CardViewModel, ICageEditorViewModel
{
    /// <summary>
    /// Resolved through the current case on every access. It follows case switches, but _cage and
    /// _cageProperties stay bound to the cage they wrapped until SetDatas rebinds them.
    /// </summary>
    private ScageBusinessLibrary.IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;

    private readonly IObservableRectangularCage _cage;
    private readonly IObservableCageProperties _cageProperties;

    private IProjectInfos ProjectInfos => _context.ProjectInfos;

    public ObservableCollection<IScageCaseViewModel> ScageCases { get; } = [];
    public ObservableCollection<ConcretingColumnViewModel> ConcretingColumnItems { get; } = new();
    public ObservableCollection<ICageElementEditorViewModel> CageElementItems { get; } = new();

    /// <summary>
    /// Choices offered for the number of bar ends to check. The chosen value is held in
    /// SelectedNumberOfBarEndsToBeChecked.
    /// </summary>
    public ObservableCollection<int> NumberOfBarEndsToBeChecked { get; } = [1, 2];

    public string SaveIcon { get; }

    public RelayCommand<ICageElementEditorViewModel>? CloneElement { get; set; }

    private HelpCageViewModel? _helpCageViewModel;

    public ICommand? _importCageCommand;
    public ICommand ImportCageCommand
    {
        get
        {
            // The command is created on the first get and reused afterwards. Its parameter is the
            // case whose cage is copied into the current one.
            _importCageCommand ??= new RelayCommand<IScageCaseViewModel>(x =>
            {
                CopyCage(x);
            });
            return _importCageCommand;
        }
    }

    /// <summary>
    /// Asks for confirmation first and leaves the model untouched on No. On Yes it overwrites the
    /// current case's cage, then sends a reset message followed by a cage data-changed message
    /// tagged with this method's name.
    /// </summary>
    private void CopyCage(IScageCaseViewModel scageCase)
    {
        var result = MessageBox.Show(
            LocalizationProvider.Get("DoYouReallyWantToImportCage"),
            "Scage",
            MessageBoxButton.YesNo,
            MessageBoxImage.Information);

        if (result == MessageBoxResult.No)
        {
            return;
        }
       Project.Cage.CopyFrom(scageCase.ScageProject.Cage);

        ServiceLocator.Current.GetInstance<IMessenger>().Send(new ResetDatasMessage());
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage, nameof(CopyCage)));
    }

    /// <summary>
    /// The case list is shown only when the project has two or more cases.
    /// </summary>
    public bool ShowCases => _context.ProjectCaseManager.Cases.Count > 1;

    /// <summary>
    /// Disposes the old case view models before clearing them. It then builds one per case, the
    /// current case included, and re-raises ShowCases because the case count may have changed.
    /// </summary>
    private void RefreshCaseList()
    {
        foreach (var item in ScageCases)
        {
            item.Dispose();
        }
        ScageCases.Clear();
        foreach (var scageCase in _context.ProjectCaseManager.Cases)
        {
            ScageCases.Add(new CaseViewModel(scageCase, _context));
        }
        OnPropertyChanged(nameof(ShowCases));
    }

    /// <summary>
    /// Each column view model gets a callback that redraws the selected element editor, reading
    /// _modelScale when it runs, so it always uses the latest scale. When the model has no columns,
    /// AddConcretingColumnCommand adds one and re-enters this method.
    /// </summary>
    private void RefreshConcretingColumnsList(IRectangularCage cage)
    {
        foreach (var item in ConcretingColumnItems)
        {
            item.Dispose();
        }
        ConcretingColumnItems.Clear();
        foreach (var columnConcreting in cage.ConcretingColumnItems)
        {
            ConcretingColumnItems.Add(new ConcretingColumnViewModel(columnConcreting, _context, () =>
            {
                if (CurrentCageElementEditorViewModel != null)
                {
                    CurrentCageElementEditorViewModel.RefreshDrawing(_modelScale);
                }
            }));

        }
        if (ConcretingColumnItems.Count == 0)
        {
            AddConcretingColumnCommand?.Execute(null);
        }
        OnPropertyChanged(nameof(ShowRemoveItemButtons));
    }

    private void RefreshElementLists(IRectangularCage cage)
    {
        // Read before the list is cleared, because the getter searches CageElementItems and
        // returns null once the list is empty, even when the model still holds a selection.
        var skipCurrentView = CurrentCageElementEditorViewModel == null;
        foreach (var item in CageElementItems)
        {
            item.Dispose();
        }
        CageElementItems.Clear();
        foreach (var item in cage.CageElementItems)
        {
            // Renumbers from the model order, 1-based. For example, three elements get the numbers
            // 1, 2 and 3.
            item.Number = cage.IndexOfElement(item) + 1;
            // IsSelected is passed as a delegate, so each child can ask later whether it is the
            // current selection.
            CageElementItems.Add(new CageElementEditorViewModel(item, _context, IsSelected, _modelScale));
        }
        // If the property panel was showing, it stays shown. Otherwise the selection moves to the
        // first element.
        if (CageElementItems.Count > 0 && !skipCurrentView)
        {
            CurrentCageElementEditorViewModel = CageElementItems[0];
        }
        OnPropertyChanged(nameof(ShowRemoveItemButtons));
    }

    private bool IsSelected(ICageElementEditorViewModel elem)
    {
        return elem == CurrentCageElementEditorViewModel;
    }

    /// <summary>
    /// Stores the selection on the model, lets every child update its selection state, then
    /// broadcasts a RefreshMessage. Passing null switches to the cage property panel.
    /// </summary>
    public void SetCurrentElement(ICageElementEditorViewModel? cageElementItem)
    {
        CurrentCageElementEditorViewModel = cageElementItem;
        foreach (var item in CageElementItems)
        {
            item.RefreshSelection();
        }
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
    }

    /// <summary>
    /// Used as the change callback of both wrappers and called at the end of the element commands.
    /// </summary>
    private void RefreshValues()
    {
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage, nameof(RefreshValues)));
    }

    /// <summary>
    /// The ratio is the displayed value of one kilogram divided by the cube of the displayed value
    /// of one meter. It turns the model's mass-per-volume figure into the current unit system. For
    /// example, display values of 1 and 1 give 1, which leaves the figure unchanged.
    /// </summary>
    private double UnitConversionRatio =>
    DataFormatter.Formater(Mass.FromKilograms(1), EnumDataFormat.KilogramMass)
    .GetDouble(ProjectInfos.UnitSystem) /
    System.Math.Pow(
        DataFormatter.Formater(Length.FromMeters(1), EnumDataFormat.MeterLength)
        .GetDouble(ProjectInfos.UnitSystem), 3);
    /// <summary>
    /// Rounded to one decimal, so 85.46 becomes 85.5.
    /// </summary>
    private double SteelConcreteRatioValue => System.Math.Round(_cage.Model.SteelConcreteRatio * UnitConversionRatio, 1);

    public string SteelConcreteRatio => $"{SteelConcreteRatioValue} {MassUnit} {LocalizationProvider.Get(nameof(Resources.Strings.Steel)).ToLowerInvariant()}/ {LengthUnit}³ {LocalizationProvider.Get("Concrete").ToLowerInvariant()}";

    /// <summary>
    /// The ratio is hidden when the computed value is NaN.
    /// </summary>
    public bool ShowSteelConcreteRatio => !double.IsNaN(SteelConcreteRatioValue);


    public RelayCommand AddConcretingColumnCommand { get; }

    public RelayCommand<ConcretingColumnViewModel> RemoveConcretingColumn { get; }

    /// <summary>
    /// The getter returns null when the model has no selection, or when no editor in
    /// CageElementItems wraps the selected element.
    /// </summary>
    public ICageElementEditorViewModel? CurrentCageElementEditorViewModel
    {
        get
        {
            if (Project.Cage.CurrentElementSelected == null)
            {
                return null;
            }
            foreach (var cageElementEditorViewModel in CageElementItems)
            {
                if (cageElementEditorViewModel.Element == Project.Cage.CurrentElementSelected)
                {
                    return cageElementEditorViewModel;
                }
            }

            return null;
        }
        // Only the underlying element is stored, and null clears the model selection.
        set => Project.Cage.CurrentElementSelected = value?.Element;
    }

    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        // Rebinds the wrappers to the current case's cage with fresh validators, since the
        // constructor bound them to whatever case was current at that time.
        _cage.SetModel(Project.Cage, new ValidatableRectangularCage(Project.Cage, Project, ProjectInfos));
        _cageProperties.SetModel(Project.Cage.CageProperties, new ValidatableCageProperties(Project.Cage.CageProperties, Project, ProjectInfos));
        // Must come before RefreshElementLists, because new element editors take _modelScale when
        // they are constructed.
        SetScale();
        BarTypes = new ObservableCollection<string>(ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypes());
        CrossTieFoldings = new ObservableCollection<string>(ServiceLocator.Current.GetInstance<ICrossTieFoldingProvider>().GetFoldings());
        StirrupFoldings = new ObservableCollection<string>(ServiceLocator.Current.GetInstance<IStirrupFoldingProvider>().GetFoldings());
        RefreshElementLists(Project.Cage);
        RefreshConcretingColumnsList(Project.Cage);
    }

    public void RefreshResults()
    {
        // Cage validation runs on the thread pool, and ErrorColor is raised only once it finishes.
        // The notifications below are raised at once, without waiting for it.
        Task.Run(() => _cage.Validate(false)).ContinueWith(t =>
        {
            OnPropertyChanged(nameof(ErrorColor));
        });
        // Recomputed before the children redraw with _modelScale in the loop below.
        SetScale();
        
        OnPropertyChanged(nameof(BarTypes));
        OnPropertyChanged(nameof(CrossTieFoldings));
        OnPropertyChanged(nameof(StirrupFoldings));
        OnPropertyChanged(nameof(Thickness));
        OnPropertyChanged(nameof(Width));
        OnPropertyChanged(nameof(MinimalZoneDistance));
        OnPropertyChanged(nameof(MaxElementLength));
        OnPropertyChanged(nameof(MaxLongitudinalBarLength));
        OnPropertyChanged(nameof(GroupsCount));
        OnPropertyChanged(nameof(CageElementItems));
        OnPropertyChanged(nameof(SteelConcreteRatio));
        OnPropertyChanged(nameof(ShowSteelConcreteRatio));
        // Each element editor refreshes its validity markers, its values and its drawing at the
        // new scale.
        foreach (var cageElementEditorViewModel in CageElementItems)
        {
            cageElementEditorViewModel.RefreshValidityIndicators();
            cageElementEditorViewModel.Refresh();
            cageElementEditorViewModel.RefreshDrawing(_modelScale);
        }
        OnPropertyChanged(nameof(ShowCageProperties));
        OnPropertyChanged(nameof(HideCageProperties));
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(MassUnit));
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(CurrentCageElementEditorViewModel));
        OnPropertyChanged(nameof(ConcretingColumnItems));
    }

    /// <summary>
    /// Graph legends come from the phasing parameters of the project.
    /// </summary>
    public string LeftSideToDisplay => Project.Phasage.PhasageParameters.LeftLegendOfGraph;
    public string RightSideToDisplay => Project.Phasage.PhasageParameters.RightLegendOfGraph;
    public bool IsValid => _cage.IsValid;
    public bool ArePropertiesValid => _cageProperties.IsValid;

    /// <summary>
    /// Shows the localized "Ok" text when the properties are valid, and otherwise all property
    /// errors joined into one string.
    /// </summary>
    public string CagePropertiesErrors => ArePropertiesValid ? LocalizationProvider.Get("Ok") : _cageProperties.AllErrorsInOne;

    /// <summary>
    /// Green or orange-red depending on property validity, not on the cage itself.
    /// </summary>
    public Brush ErrorColor => ArePropertiesValid ? Brushes.Green : Brushes.OrangeRed;

    /// <summary>
    /// Falls back to an empty string when the formatter returns no unit.
    /// </summary>
    public string LengthUnit => MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
    public string MassUnit => KilogramMassDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";

    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    public IObservableProperty<Length> Thickness => _cageProperties.Thickness;
    public IObservableProperty<Length> MaxLongitudinalBarLength => _cageProperties.MaxLongitudinalBarLength;
    public IObservableProperty<Length> MaxElementLength => _cageProperties.MaxElementLength;
    public IObservableProperty<Length> Width => _cageProperties.Width;
    public IObservableProperty<Length> Offset => _cageProperties.Offset;
    public IObservableProperty<Length> DTop => _cageProperties.DTop;
    public IObservableProperty<Length> DBottom => _cageProperties.DBottom;
    public IObservableProperty<Length> MinimalZoneDistance => _cageProperties.MinimalZoneDistance;
    public IObservableProperty<int> SelectedNumberOfBarEndsToBeChecked => _cageProperties.NumberOfBarEndsToBeChecked;
    public IObservableProperty<Length> MinimumDistanceBetweenBarBeds => _cageProperties.MinimumDistanceBetweenBarBeds;

    public IObservableProperty<int> GroupsCount => _cageProperties.GroupsCount;

    public RelayCommand AddElementCommand { get; }
    public RelayCommand<ICageElementEditorViewModel> SelectElement { get; }
    public RelayCommand<ICageElementEditorViewModel> RemoveElement { get; }
    public RelayCommand<string> ShowHelpPageCommand { get; }

    public ICommand ShowCageHelpCommand { get; }

    private ICommand? _selectPropertiesCommand;

    public ICommand? SelectPropertiesCommand
    {
        get
        {
            // Lazily created. Running it clears the selection, which brings up the property panel.
            _selectPropertiesCommand ??= new RelayCommand(SelectProperties);
            return _selectPropertiesCommand;
        }
    }

    private void SelectProperties()
    {
        SetCurrentElement(null);
    }

    public bool HideCageProperties => !ShowCageProperties;
    /// <summary>
    /// The property panel and an element editor are mutually exclusive: the panel shows exactly
    /// when no editor is selected.
    /// </summary>
    public bool ShowCageProperties => CurrentCageElementEditorViewModel == null;



    /// <summary>
    /// Remove buttons appear only with two or more elements. Hidden keeps their layout space,
    /// unlike Collapsed.
    /// </summary>
    public Visibility ShowRemoveItemButtons =>
        CageElementItems?.Count > 1
            ? Visibility.Visible
            : Visibility.Hidden;

    public ObservableCollection<string>? BarTypes { get; private set; }
    public ObservableCollection<string>? StirrupFoldings { get; private set; }
    public ObservableCollection<string>? CrossTieFoldings { get; private set; }
    private bool _isItemsControlOpen;
    public bool IsItemsControlOpen
    {
        get => _isItemsControlOpen;
        set => SetProperty(ref _isItemsControlOpen, value);
    }

    private IScalingParameters? _modelScale;
    /// <summary>
    /// The X scale is the cage width in centimeters and the Y scale is the thickness in centimeters
    /// times 1.15, with a 5% margin. For example, width 250 cm and thickness 40 cm give XScale 250
    /// and YScale 46.
    /// </summary>
    private void SetScale()
    {
        const double margin = .05;
        _modelScale = new ScalingParameters
        {
            XScale = _cageProperties.Width.Value.Centimeters,
            YScale = _cageProperties.Thickness.Value.Centimeters * 1.15,
            ScalingMargin = margin
        };
    }

    /// <summary>
    /// Recomputes the scale before updating the element editors, then rebuilds the case list so
    /// added or removed cases appear.
    /// </summary>
    public override void Update()
    {
        base.Update();
        SetScale();
        foreach (var cageElementEditorViewModel in CageElementItems)
        {
            cageElementEditorViewModel.Update();
        }
        RefreshCaseList();
    }

    /// <summary>
    /// Offset, DTop and DBottom are values computed by the model, so only their change
    /// notifications are raised here.
    /// </summary>
    public void RefreshCalculated()
    {
        OnPropertyChanged(nameof(Offset));
        OnPropertyChanged(nameof(DTop));
        OnPropertyChanged(nameof(DBottom));
        
    }
    /// <summary>
    /// Runs RefreshResults first, then validates the properties on the thread pool and raises the
    /// validity-related properties once that finishes. Then every case, element and column view
    /// model is refreshed in turn.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        RefreshResults();
        Task.Run(() => _cageProperties.Validate(false)).ContinueWith(t =>
        {
            OnPropertyChanged(nameof(ErrorColor));
            OnPropertyChanged(nameof(ArePropertiesValid));
            OnPropertyChanged(nameof(CagePropertiesErrors));
        });
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(MassUnit));
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(Thickness));
        OnPropertyChanged(nameof(MaxLongitudinalBarLength));
        OnPropertyChanged(nameof(MaxElementLength));
        OnPropertyChanged(nameof(Width));
        OnPropertyChanged(nameof(MinimalZoneDistance));
        OnPropertyChanged(nameof(MinimumDistanceBetweenBarBeds));
        OnPropertyChanged(nameof(SelectedNumberOfBarEndsToBeChecked));
        OnPropertyChanged(nameof(NumberOfBarEndsToBeChecked));
        OnPropertyChanged(nameof(GroupsCount));
        OnPropertyChanged(nameof(ScageCases));
        OnPropertyChanged(nameof(ShowCases));
        RefreshCalculated();
        OnPropertyChanged(nameof(LeftSideToDisplay));
        OnPropertyChanged(nameof(RightSideToDisplay));
        foreach (var scageCaseViewModel in ScageCases)
        {
            scageCaseViewModel.Refresh();
        }
        foreach (var item in CageElementItems)
        {
            item.Refresh();
        }
        foreach (var item in ConcretingColumnItems)
        {
            item.Refresh();
        }
    }

    [InjectionConstructor]
    public CageEditorViewModel(IScageFile scageFile) : base(scageFile)

    {
        // Both wrappers get RefreshValues as their change callback, so any edit broadcasts a cage
        // data change.
        _cageProperties = new ObservableCageProperties(
            Project.Cage.CageProperties, RefreshValues,
            new ValidatableCageProperties(Project.Cage.CageProperties, Project, ProjectInfos));
        _cage = new ObservableRectangularCage(
            Project.Cage, RefreshValues,
            new ValidatableRectangularCage(Project.Cage, Project, ProjectInfos));
        AddElementCommand = new RelayCommand(() =>
        {
            // Captured before the rebuild, for the same reason as in RefreshElementLists.
            var skipCurrentView = CurrentCageElementEditorViewModel == null;
            var newElement = new RectangularCageElement(_cage.Model);
            _cage.Model.AddCageElement(newElement);
            RefreshElementLists(_cage.Model);
            OnPropertyChanged(nameof(CageElementItems));
            // When an element was selected, the rebuild moved the selection to the first element.
            // This then moves it to the new last element. When the property panel was showing, it
            // stays.
            if (!skipCurrentView)
            {
                SelectElement.Execute(CageElementItems[^1]);
            }
            RefreshValues();
        });
        SelectElement = new RelayCommand<ICageElementEditorViewModel>(n => SetCurrentElement(n));
        ShowHelpPageCommand = new RelayCommand<string>(ProcessHelper.OpenManual);
        RemoveElement = new RelayCommand<ICageElementEditorViewModel>(n =>
        {
            // After the rebuild, the first element becomes selected if an editor was still found
            // for the model's selection.
            _cage.Model.RemoveCageElement(n.Element);
            RefreshElementLists(_cage.Model);
            OnPropertyChanged(nameof(CurrentCageElementEditorViewModel));
            OnPropertyChanged(nameof(CageElementItems));
            RefreshValues();
        });

        CloneElement = new RelayCommand<ICageElementEditorViewModel>(n =>
        {
            // The factory gives the clone a new element owned by this cage, and the clone is
            // appended at the end of the list.
            _cage.Model.AddCageElement(CloneService.Clone(n.Element, () => new RectangularCageElement(_cage.Model)));
            RefreshElementLists(_cage.Model);
            OnPropertyChanged(nameof(CurrentCageElementEditorViewModel));
            OnPropertyChanged(nameof(CageElementItems));
            RefreshValues();
        });

        AddConcretingColumnCommand = new RelayCommand(() =>
        {
            var concretingColumn = new ConcretingColumn(_cage.Model);
            _cage.Model.AddConcretingColumn(concretingColumn);
            RefreshConcretingColumnsList(_cage.Model);
            OnPropertyChanged(nameof(ConcretingColumnItems));
            // Redraws the selected element editor, if any, at the current scale after the column
            // change.
            CurrentCageElementEditorViewModel?.RefreshDrawing(_modelScale);
        });

        RemoveConcretingColumn = new RelayCommand<ConcretingColumnViewModel>(n =>
        {
            // If this removes the last column, RefreshConcretingColumnsList adds a fresh one, so
            // the list is never left empty.
            _cage.Model.RemoveConcretingColumn(n.ConcretingColumn.Model);
            RefreshConcretingColumnsList(_cage.Model);
            OnPropertyChanged(nameof(ConcretingColumnItems));
            CurrentCageElementEditorViewModel?.RefreshDrawing(_modelScale);
        });
        ShowCageHelpCommand = new RelayCommand<object>(parameter =>
        {
            // Does nothing unless the parameter is a UIElement, which is needed to find the owning
            // window for the dialog.
            if (parameter is not UIElement uiElement)
                return;
            // The help view model is created once and reused for later openings.
            _helpCageViewModel ??= new HelpCageViewModel();
            var window = Window.GetWindow(uiElement);
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new OnOpenDialogMessage(_helpCageViewModel, window));
        });
        // Lists are built last, because RefreshConcretingColumnsList may run
        // AddConcretingColumnCommand, which must already be assigned. _modelScale is still null at
        // this point.
        RefreshElementLists(_cage.Model);
        RefreshConcretingColumnsList(_cage.Model);
    }

    /// <summary>
    /// Disposes the element, column and case view models. The two wrappers are disposed only if
    /// they implement IDisposable.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        foreach (var cageElementEditorViewModel in CageElementItems)
        {
            cageElementEditorViewModel.Dispose();
        }
        foreach (var concretingColumnViewModel in ConcretingColumnItems)
        {
            concretingColumnViewModel.Dispose();
        }
        if (_cage is IDisposable disposableCage)
        {
            disposableCage.Dispose();
        }
        foreach (var scageCase in ScageCases)
        {
            scageCase.Dispose();
        }
        if (_cageProperties is IDisposable disposableCageProperties)
        {
            disposableCageProperties.Dispose();
        }
    }
}
