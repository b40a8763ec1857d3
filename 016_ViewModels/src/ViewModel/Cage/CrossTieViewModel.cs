/*
 * Exposes a cross tie's bar type, folding and position code as bindable strings, along with width,
 * available section and unit labels. BarType and Folding resolve the chosen name to a domain
 * object through the service locator, assign it to the cross tie, and broadcast a cage
 * DataChangedMessage; PositionCode broadcasts a RefreshMessage instead. Update and Refresh both
 * rebuild the folding list from the foldings offered for the current bar type, keeping the folding
 * valid for that bar type. Refresh then raises change notifications for every displayed property.
 */
using CommunityToolkit.Mvvm.Messaging;
using Providers;
using Providers.DataFormater;
using Providers.Module2;
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using System.Collections.ObjectModel;
using SydeNo.Logging;
using ViewModels.Messages;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Cage;

public class CrossTieViewModel : UndoableDataVm<IScageFile>, ICrossTieViewModel
{
    public ScageBusinessLibrary.RectangularCage.ICrossTie CrossTie { get; }
    private ScageBusinessLibrary.Options.IProjectInfos ProjectInfos => _context.ProjectInfos;

    public CrossTieViewModel(ScageBusinessLibrary.RectangularCage.ICrossTie crossTie, IScageFile scageFile) : base(scageFile)
    {
        CrossTie = crossTie;
        Foldings = [];

        // The folding names are taken from the bar type at construction; UpdateFoldings replaces
        // this list later, for example after the bar type changes.
        CommonServiceLocator.ServiceLocator.Current.GetInstance<ICrossTieFoldingProvider>().GetFoldings(CrossTie.BarType).ForEach(x => { Foldings.Add(x); });

        BarTypes = [];

        CommonServiceLocator.ServiceLocator.Current.GetInstance<ScageBusinessLibrary.Shared.IBarTypeProvider>().GetBarTypes().ForEach(x => { BarTypes.Add(x); });
    }

    public UnitsNet.Length Width => CrossTie.GetAxialWidth();
    /// <summary>
    /// Twice the bar's nominal section, e.g. a 0.5 cm² bar gives 1.0 cm².
    /// </summary>
    public UnitsNet.Area AvailableSection => CrossTie.BarType.NominalSection * 2;

    /// <summary>
    /// Shows an empty label when the formatter returns no unit for the unit system.
    /// </summary>
    public string LengthUnit => MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
    public string AreaUnit => SquareCentimeterAreaDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";

    public string BarType
    {
        get => CrossTie.BarType?.Name;
        set
        {
            // Names are compared, so selecting the current bar type again sends no message.
            if (BarType == value)
                return;
            CrossTie.BarType = CommonServiceLocator.ServiceLocator.Current.GetInstance<ScageBusinessLibrary.Shared.IBarTypeProvider>().GetBarTypeByName(value);
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage));
        }
    }

    public ObservableCollection<string> BarTypes { get; set; }

    public ObservableCollection<string> Foldings { get; set; }

    public string Folding
    {
        get => CrossTie.Folding?.Name;
        set
        {
            // A null value is ignored, so a cleared selection leaves the current folding on the
            // cross tie.
            if (Folding == value || value == null)
                return;
            CrossTie.Folding = CommonServiceLocator.ServiceLocator.Current.GetInstance<ICrossTieFoldingProvider>().GetFoldingByName(value);
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage));
        }
    }

    public string PositionCode
    {
        get => CrossTie.PositionCode;
        set
        {
            // Setting the current value returns inside the try and sends nothing; a failing model
            // setter is logged and the RefreshMessage is still sent.
            try
            {
                if (PositionCode == value) return;
                CrossTie.PositionCode = value;
            }
            catch (Exception e)
            {
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message + ": " + e.StackTrace);
            }
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }
    }

    public SydeNo.ModelUtils.EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    /// <summary>
    /// Keeps the current folding when its name is still offered for the bar type; otherwise takes
    /// the first offered folding, or null when none are offered. Example: current folding "A" with
    /// offered ["B", "C"] becomes "B".
    /// </summary>
    private void UpdateFoldings()
    {
        ICrossTieFoldingProvider provider = CommonServiceLocator.ServiceLocator.Current.GetInstance<ICrossTieFoldingProvider>();
        ScageBusinessLibrary.RectangularCage.ICrossTieFolding currentFolding = CrossTie.Folding;
        List<string> availableFoldings = provider.GetFoldings(CrossTie.BarType);
        bool currentFoldingFound = availableFoldings.Exists(x => x == currentFolding?.Name);
        // A new collection instance is assigned, and the setter raises no notification, so bound
        // views only see it when RefreshResults raises Foldings.
        Foldings = [];
        foreach (string folding in availableFoldings)
        {
            Foldings.Add(folding);
        }
        if (Foldings.Count == 0)
        {
            CrossTie.Folding = null;
        }
        if (currentFolding == null || !currentFoldingFound)
        {
            if (Foldings.Count > 0)
            {
                CrossTie.Folding = provider.GetFoldingByName(availableFoldings[0]);
            }
        }
        if (currentFolding != null && currentFoldingFound)
        {
            CrossTie.Folding = currentFolding;
        }
    }

    /// <summary>
    /// Raises change notifications for all bindable values, without recomputing anything itself.
    /// </summary>
    public void RefreshResults()
    {
        OnPropertyChanged(nameof(BarTypes));
        OnPropertyChanged(nameof(BarType));
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(AreaUnit));
        OnPropertyChanged(nameof(PositionCode));
        OnPropertyChanged(nameof(AvailableSection));
        OnPropertyChanged(nameof(Width));
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(Foldings));
        OnPropertyChanged(nameof(Folding));
    }

    public override void Update()
    {
        base.Update();
        UpdateFoldings();
    }

    public override void Refresh()
    {
        base.Refresh();
        // Foldings are corrected before the notifications so the view reads the adjusted folding.
        UpdateFoldings();
        RefreshResults();
    }
}
