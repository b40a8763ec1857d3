/*
 * Exposes a hoop's bar type, folding and position code as bindable strings, together with its
 * outer width and height, available section and unit labels. Each setter resolves the value
 * through the service locator where needed, assigns it to the hoop, and broadcasts a cage
 * DataChangedMessage. Update and Refresh both refill the single Foldings collection in place from
 * the foldings offered for the current bar type, keeping a valid folding on the hoop. Refresh then
 * raises change notifications for every displayed property.
 */
using CommunityToolkit.Mvvm.Messaging;
using DynamicData.Binding;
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

public class HoopViewModel : UndoableDataVm<IScageFile>, IHoopViewModel
{
    public ScageBusinessLibrary.RectangularCage.IHoop Hoop { get; }
    private ScageBusinessLibrary.Options.IProjectInfos ProjectInfos => _context.ProjectInfos;

    public ObservableCollection<string> BarTypes { get; } = [];

    /// <summary>
    /// The same collection instance is kept for the lifetime of the view model and is refilled in
    /// place, so bindings to it stay attached.
    /// </summary>
    public ObservableCollectionExtended<string> Foldings { get; } = [];
    public HoopViewModel(ScageBusinessLibrary.RectangularCage.IHoop hoop, IScageFile scageFile) : base(scageFile)
    {
        Hoop = hoop;

        CommonServiceLocator.ServiceLocator.Current.GetInstance<IHoopFoldingProvider>().GetFoldings(hoop.BarType).ForEach(x => { Foldings.Add(x); });

        BarTypes = [];
        CommonServiceLocator.ServiceLocator.Current.GetInstance<ScageBusinessLibrary.Shared.IBarTypeProvider>().GetBarTypes().ForEach(x => { BarTypes.Add(x); });
    }

    /// <summary>
    /// Adds one overall bar diameter to the axial width, e.g. 300 mm axial with a 14 mm bar gives
    /// 314 mm; Height works the same way.
    /// </summary>
    public UnitsNet.Length Width => Hoop.BarType.OverallDiameter + Hoop.GetAxialWidth();
    public UnitsNet.Length Height => Hoop.BarType.OverallDiameter + Hoop.GetAxialHeight();

    /// <summary>
    /// Twice the bar's nominal section, e.g. 0.5 cm² gives 1.0 cm².
    /// </summary>
    public UnitsNet.Area AvailableSection => Hoop.BarType.NominalSection * 2;

    public string LengthUnit => MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
    public string AreaUnit => SquareCentimeterAreaDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";

    public string BarType
    {
        get => Hoop.BarType?.Name;
        set
        {
            // Names are compared, so choosing the current bar type again sends no message.
            if (BarType == value)
                return;
            Hoop.BarType = CommonServiceLocator.ServiceLocator.Current.GetInstance<ScageBusinessLibrary.Shared.IBarTypeProvider>().GetBarTypeByName(value);
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage));
        }
    }

    public string Folding
    {
        get => Hoop.Folding?.Name;
        set
        {
            // Null is ignored, so a cleared selection keeps the hoop's folding.
            if (Folding == value || value == null)
                return;
            Hoop.Folding = CommonServiceLocator.ServiceLocator.Current.GetInstance<IHoopFoldingProvider>().GetFoldingByName(value);
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage));
        }
    }

    public string PositionCode
    {
        get => Hoop.PositionCode;
        set
        {
            // Setting the current value returns without a message; a failing model setter is
            // logged and the change message is still sent.
            try
            {
                if (PositionCode == value) return;
                Hoop.PositionCode = value;
            }
            catch (Exception e)
            {
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message + ": " + e.StackTrace);
            }
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage));
        }
    }

    public SydeNo.ModelUtils.EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    /// <summary>
    /// Keeps the current folding when its name is still offered; otherwise picks the first offered
    /// folding, or null when none are offered. Example: current "A" with offered ["B"] becomes "B".
    /// </summary>
    private void UpdateFoldings()
    {
        IHoopFoldingProvider provider = CommonServiceLocator.ServiceLocator.Current.GetInstance<IHoopFoldingProvider>();
        ScageBusinessLibrary.RectangularCage.IHoopFolding currentFolding = Hoop.Folding;
        List<string> availableFoldings = provider.GetFoldings(Hoop.BarType);
        bool currentFoldingFound = availableFoldings.Exists(x => x == currentFolding?.Name);
        // Suspending notifications groups Clear and AddRange into one notification when the block
        // ends, so the view does not see an empty list in between.
        using (Foldings.SuspendNotifications())
        {
            Foldings.Clear();
            Foldings.AddRange(availableFoldings);
        }
        if (Foldings.Count == 0)
        {
            Hoop.Folding = null;
        }
        if (currentFolding == null || !currentFoldingFound)
        {
            if (Foldings.Count > 0)
            {
                Hoop.Folding = provider.GetFoldingByName(availableFoldings[0]);
            }
        }
        if (currentFolding != null && currentFoldingFound)
        {
            Hoop.Folding = currentFolding;
        }
    }

    /// <summary>
    /// Only raises notifications; the values are read from the hoop when the view asks for them.
    /// </summary>
    public void RefreshResults()
    {
        OnPropertyChanged(nameof(BarTypes));
        OnPropertyChanged(nameof(BarType));
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(AreaUnit));
        OnPropertyChanged(nameof(PositionCode));
        OnPropertyChanged(nameof(AvailableSection));
        OnPropertyChanged(nameof(Height));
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
        // Foldings are fixed before notifying so the view reads the corrected folding.
        UpdateFoldings();
        RefreshResults();
    }
}
