/*
 * Edits one transversal zone of a rectangular cage. Its Ztop and Spacing values go through an
 * observable, validatable wrapper, and its hoops, overlapping hoops, stirrups and cross ties are
 * mirrored as four collections of child view models. Add and remove commands change the model's
 * lists first, then rebuild the matching child collection while disposing the old children, and
 * finally call RefreshValues. RefreshValues announces Ztop and Spacing and sends a cage
 * data-changed message. Update and Refresh cascade to every child, and RefreshResults rebuilds the
 * wrapper's validator from the current project parameters and validates again.
 */
using System.Collections.ObjectModel;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using Providers.Module2;
using Providers.Validation.ModelValidation.Cage;
using Resources;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using System.Windows.Media;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels.Cage;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Cage;

public class TransversalZoneViewModel : UndoableDataVm<IScageFile>, ITransversalZoneViewModel
{
    /// <summary>
    /// A change-notifying, validating wrapper around the zone whose change callback is
    /// RefreshValues, so edits made through Ztop and Spacing announce a cage change.
    /// </summary>
    private readonly IObservableRectangularTransversalZone _transversalZone;

    public ObservableCollection<IHoopViewModel> HoopItems { get; } = [];
    public ObservableCollection<IHoopViewModel> OverlappingHoopItems { get; } = [];
    public ObservableCollection<IStirrupViewModel> StirrupItems { get; } = [];
    public ObservableCollection<ICrossTieViewModel> CrossTieItems { get; } = [];

    private IProjectInfos ProjectInfos => _context.ProjectInfos;
    /// <summary>
    /// Read through the project case manager each time, so it follows whichever case is current.
    /// </summary>
    private IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;

    public TransversalZoneViewModel(IRectangularTransversalZone zone, IScageFile scageFile)
        : base(scageFile)
    {
        TransversalZone = zone;
        // The validator is built from the section geometry in the project's calculation parameters
        // at construction time; RefreshResults later replaces it with one built from the
        // parameters current at that time.
        _transversalZone = new ObservableRectangularTransversalZone(zone,
            RefreshValues,
            new ValidatableRectangularTransversalZone(zone, ProjectInfos, Project.CalculationParameters.RectangularSectionGeometry));
        RemoveCrossTieCommand = new RelayCommand<ICrossTieViewModel>(RemoveCrossTie);
        RemoveStirrupCommand = new RelayCommand<IStirrupViewModel>(RemoveStirrup);
        RemoveHoopCommand = new RelayCommand<IHoopViewModel>(RemoveHoop);
        RemoveOverlappingHoopCommand = new RelayCommand<IHoopViewModel>(RemoveOverlappingHoop);
        AddOverlappingHoopCommand = new RelayCommand(AddOverlappingHoop);
        AddHoopCommand = new RelayCommand(AddHoop);
        AddStirrupCommand = new RelayCommand(AddStirrup);
        AddCrossTieCommand = new RelayCommand(AddCrossTie);
        // The four child collections start empty and are filled here from the model's lists.
        RefreshHoopItems();
        RefreshOverlappinghoopItems();
        RefreshStirrupItems();
        RefreshCrossTiesItems();
    }

    /// <summary>
    /// Each child is disposed before Clear because this view model owns it. A new child is then
    /// created per model hoop, so after this call the list matches the model's hoops in order.
    /// </summary>
    private void RefreshHoopItems()
    {
        foreach (var item in HoopItems)
        {
            item.Dispose();
        }
        HoopItems.Clear();
        foreach (var item in TransversalZone.HoopItems)
        {
            HoopItems.Add(new HoopViewModel(item, _context));
        }
        OnPropertyChanged(nameof(HoopItems));
    }

    /// <summary>
    /// Uses the same dispose-clear-recreate pattern as the other refresh methods, applied to
    /// overlapping hoops.
    /// </summary>
    private void RefreshOverlappinghoopItems()
    {
        foreach (var item in OverlappingHoopItems)
        {
            item.Dispose();
        }
        OverlappingHoopItems.Clear();
        foreach (var item in TransversalZone.OverlappingHoopItems)
        {
            OverlappingHoopItems.Add(new HoopViewModel(item, _context));
        }
        OnPropertyChanged(nameof(OverlappingHoopItems));
    }

    private void RefreshStirrupItems()
    {
        foreach (var item in StirrupItems)
        {
            item.Dispose();
        }
        StirrupItems.Clear();
        foreach (var item in TransversalZone.StirrupItems)
        {
            StirrupItems.Add(new StirrupViewModel(item, _context));
        }
        OnPropertyChanged(nameof(StirrupItems));
    }
    private void RefreshCrossTiesItems()
    {
        foreach (var item in CrossTieItems)
        {
            item.Dispose();
        }
        CrossTieItems.Clear();
        foreach (var item in TransversalZone.CrossTieItems)
        {
            CrossTieItems.Add(new CrossTieViewModel(item, _context));
        }
        OnPropertyChanged(nameof(CrossTieItems));
    }

    /// <summary>
    /// Called by the wrapper when a value changes and after every add or remove, so message
    /// listeners learn that the cage data changed.
    /// </summary>
    private void RefreshValues()
    {
        OnPropertyChanged(nameof(Ztop));
        OnPropertyChanged(nameof(Spacing));
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage));
    }

    /// <summary>
    /// Shows the wrapper's combined error text when the zone is invalid and the text Ok otherwise;
    /// ErrorColor applies the same test to choose orange-red or green.
    /// </summary>
    public string Errors => !IsValid ? _transversalZone.AllErrorsInOne : "Ok";
    public Brush ErrorColor => !IsValid ? Brushes.OrangeRed : Brushes.Green;

    public bool IsValid => _transversalZone.IsValid;

    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    public IObservableProperty<Length> Ztop => _transversalZone.Ztop;
    public IObservableProperty<Length> Spacing => _transversalZone.Spacing;

    public Length Height => _transversalZone.Model.GetHeight();

    public string LengthUnit =>
        MeterLengthDataFormater.GetUnit(
            ProjectInfos.UnitSystem) ?? "";

    public IRectangularTransversalZone TransversalZone { get; }

    public RelayCommand AddOverlappingHoopCommand { get; }
    public RelayCommand AddHoopCommand { get; }
    public RelayCommand AddStirrupCommand { get; }
    public RelayCommand AddCrossTieCommand { get; }

    /// <summary>
    /// Joins the count of transversal levels and the localized Levels text in lower case; for
    /// example, three levels give 3 followed by that word.
    /// </summary>
    public string LevelsCountText => $"{_transversalZone.Model.GetTransversalLevels().Count} {LocalizationProvider.Get("Levels").ToLowerInvariant()}";

    public void AddOverlappingHoop()
    {
        // New items start with the HA16 bar type and the first folding the provider lists for it.
        IBarType barType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName("HA16");
        IHoopFoldingProvider hoopFoldingProvider = ServiceLocator.Current.GetInstance<IHoopFoldingProvider>();
        List<string> foldings = hoopFoldingProvider.GetFoldings(barType);
        // When no folding exists for the bar type, nothing is added and no refresh or message
        // follows.
        if (foldings.Count > 0)
        {
            TransversalZone.OverlappingHoopItems.Add(
                new OverlappingHoop(TransversalZone.ParentRectangularCage!,
                    hoopFoldingProvider.GetFoldingByName(foldings[0]), barType));
            RefreshOverlappinghoopItems();
            RefreshValues();
        }
    }

    public void AddHoop()
    {
        IBarType barType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName("HA16");
        IHoopFoldingProvider hoopFoldingProvider = ServiceLocator.Current.GetInstance<IHoopFoldingProvider>();
        List<string> foldings = hoopFoldingProvider.GetFoldings(barType);
        // The hoop is appended to the model before the children are rebuilt, so the rebuilt list
        // contains a view model for it.
        TransversalZone.HoopItems.Add(
            new Hoop(TransversalZone.ParentRectangularCage!, hoopFoldingProvider.GetFoldingByName(foldings[0]),
                barType));
        RefreshHoopItems();
        RefreshValues();
    }

    public void AddStirrup()
    {
        IBarType barType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName("HA16");
        IStirrupFoldingProvider stirrupFoldingProvider = ServiceLocator.Current.GetInstance<IStirrupFoldingProvider>();
        List<string> foldings = stirrupFoldingProvider.GetFoldings(barType);
        // As with hoops, the model item is added first, then the stirrup children are recreated
        // and the change is announced.
        TransversalZone.StirrupItems.Add(new Stirrup(TransversalZone.ParentRectangularCage!,
            stirrupFoldingProvider.GetFoldingByName(foldings[0]), barType));
        RefreshStirrupItems();
        RefreshValues();
    }

    public void AddCrossTie()
    {
        IBarType barType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName("HA16");
        ICrossTieFoldingProvider crossTieFoldingProvider = ServiceLocator.Current.GetInstance<ICrossTieFoldingProvider>();
        List<string> foldings = crossTieFoldingProvider.GetFoldings(barType);
        TransversalZone.CrossTieItems.Add(new CrossTie(TransversalZone.ParentRectangularCage!,
            crossTieFoldingProvider.GetFoldingByName(foldings[0]), barType));
        RefreshCrossTiesItems();
        RefreshValues();
    }

    public void RefreshResults()
    {
        // Replaces the wrapper's model and validator with ones built from the zone and the
        // project's current unit data and section geometry, then runs Validate(false) on the
        // wrapper.
        _transversalZone.SetModel(TransversalZone,
            new ValidatableRectangularTransversalZone(TransversalZone, ProjectInfos,
                Project.CalculationParameters.RectangularSectionGeometry));
        _transversalZone.Validate(false);
    }

    private void RemoveOverlappingHoop(IHoopViewModel obj)
    {
        // The model item is found through the hoop reference the child exposes. The child is
        // disposed, then the rebuild disposes and recreates the remaining children.
        TransversalZone.OverlappingHoopItems.Remove(obj.Hoop);
        obj.Dispose();
        RefreshOverlappinghoopItems();
        RefreshValues();
    }
    private void RemoveHoop(IHoopViewModel obj)
    {
        TransversalZone.HoopItems.Remove(obj.Hoop);
        obj.Dispose();
        RefreshHoopItems();
        RefreshValues();
    }
    private void RemoveStirrup(IStirrupViewModel obj)
    {
        // Same order as the other removals: remove from the model, dispose the child, rebuild,
        // then announce the cage change.
        TransversalZone.StirrupItems.Remove(obj.Stirrup);
        obj.Dispose();
        RefreshStirrupItems();
        RefreshValues();
    }
    private void RemoveCrossTie(ICrossTieViewModel obj)
    {
        TransversalZone.CrossTieItems.Remove(obj.CrossTie);
        obj.Dispose();
        RefreshCrossTiesItems();
        RefreshValues();
    }

    public RelayCommand<IStirrupViewModel> RemoveStirrupCommand { get; }

    public RelayCommand<ICrossTieViewModel> RemoveCrossTieCommand { get; }
    public RelayCommand<IHoopViewModel> RemoveOverlappingHoopCommand { get; }
    public RelayCommand<IHoopViewModel> RemoveHoopCommand { get; }

    /// <summary>
    /// After the base update, each child in all four collections receives Update; a stirrup child,
    /// for instance, rebuilds its foldings.
    /// </summary>
    public override void Update()
    {
        base.Update();
        foreach (var item in HoopItems)
        {
            item.Update();
        }
        foreach (var item in OverlappingHoopItems)
        {
            item.Update();
        }
        foreach (var item in StirrupItems)
        {
            item.Update();
        }
        foreach (var item in CrossTieItems)
        {
            item.Update();
        }
    }

    /// <summary>
    /// Notifies every zone-level property first, including validity and the error display, then
    /// refreshes each child and re-raises each collection property.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(Height));
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(ErrorColor));
        OnPropertyChanged(nameof(Ztop));
        OnPropertyChanged(nameof(Spacing));
        OnPropertyChanged(nameof(Errors));
        OnPropertyChanged(nameof(IsValid));
        OnPropertyChanged(nameof(LevelsCountText));
        OnPropertyChanged(nameof(UnitSystem));
        foreach (var item in HoopItems)
        {
            item.Refresh();
        }
        OnPropertyChanged(nameof(HoopItems));

        foreach (var item in OverlappingHoopItems)
        {
            item.Refresh();
        }
        OnPropertyChanged(nameof(OverlappingHoopItems));

        foreach (var item in StirrupItems)
        {
            item.Refresh();
        }
        OnPropertyChanged(nameof(StirrupItems));

        foreach (var item in CrossTieItems)
        {
            item.Refresh();
        }
        OnPropertyChanged(nameof(CrossTieItems));
    }

    /// <summary>
    /// After the base disposal, the children still held in all four collections are disposed.
    /// Children removed earlier were already disposed when their list was rebuilt.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        foreach (var crossTie in CrossTieItems)
        {
            crossTie.Dispose();
        }
        foreach (var stirrup in StirrupItems)
        {
            stirrup.Dispose();
        }
        foreach (var hoop in HoopItems)
        {
            hoop.Dispose();
        }
        foreach (var hoop in OverlappingHoopItems)
        {
            hoop.Dispose();
        }
    }
}
