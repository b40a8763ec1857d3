/*
 * Wraps one stirrup of a cage for editing. It exposes the stirrup's bar type, folding and position
 * code as bindable strings, together with its axial width, available section and unit labels taken
 * from the project's unit system. Each setter maps the chosen name back to a model object through
 * a provider from the service locator, then sends a cage data-changed message. The foldings list
 * depends on the bar type, so Update and Refresh rebuild it and choose a folding that is valid for
 * the current bar type. Refresh then raises notifications for every displayed property.
 */
using System.Collections.ObjectModel;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using DynamicData.Binding;
using Providers.DataFormater;
using Providers.Module2;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using SydeNo.Localisation;
using SydeNo.Logging;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Cage;
public class StirrupViewModel : UndoableDataVm<IScageFile>, IStirrupViewModel
{
    public IStirrup Stirrup { get; }
    private IProjectInfos ProjectInfos => _context.ProjectInfos;

    public StirrupViewModel(IStirrup stirrup, IScageFile scageFile) : base(scageFile)
    {
        Foldings = new ObservableCollectionExtended<string>();
        BarTypes = new ObservableCollection<string>();
        Stirrup = stirrup;
        // The initial lists hold the foldings offered for the stirrup's starting bar type and
        // every bar type name the provider returns.
        ServiceLocator.Current.GetInstance<IStirrupFoldingProvider>().GetFoldings(stirrup.BarType).ForEach(x => Foldings.Add(x));
        ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypes().ForEach(x => BarTypes.Add(x));
    }
    public Length Width => Stirrup.GetAxialWidth();

    public Area AvailableSection
    {
        // Twice the nominal section of the bar type; for example, a bar of 2.01 cm² gives 4.02
        // cm².
        get { return Stirrup.BarType.NominalSection * 2; }
    }

    public string LengthUnit =>
       MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";

    public string AreaUnit => SquareCentimeterAreaDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";

    public string BarType
    {
        get { return Stirrup.BarType?.Name; }
        set
        {
            // Selecting the current name again is ignored, so the model is not touched and no
            // data-changed message is sent.
            if (BarType == value)
            {
                return;
            }
            Stirrup.BarType = ServiceLocator.Current.GetInstance<IBarTypeProvider>().GetBarTypeByName(value);
            ServiceLocator.Current.GetInstance<IMessenger>()
                .Send(new DataChangedMessage(DataChangedType.Cage));
        }
    }

    public ObservableCollection<string> BarTypes { get; set; }
    public ObservableCollectionExtended<string> Foldings { get; }

    public string Folding
    {
        get { return Stirrup.Folding?.Name; }
        set
        {
            // Null and unchanged values are ignored, and the model keeps its current folding.
            if (Folding == value || value == null)
            {
                return;
            }
            Stirrup.Folding = ServiceLocator.Current.GetInstance<IStirrupFoldingProvider>().GetFoldingByName(value);
            ServiceLocator.Current.GetInstance<IMessenger>()
                .Send(new DataChangedMessage(DataChangedType.Cage));
        }
    }

    public string PositionCode
    {
        get { return Stirrup.PositionCode; }
        set
        {
            // An exception while assigning the position code is logged with its stack trace
            // instead of propagating. The data-changed message below is sent in either case.
            try
            {
                if (PositionCode == value)
                {
                    return;
                }
                Stirrup.PositionCode = value;
            }
            catch (Exception exception)
            {
                ServiceLocator.Current.GetInstance<ILoggerService>().Error(exception.Message + ": " + exception.StackTrace);
            }

            ServiceLocator.Current.GetInstance<IMessenger>()
                .Send(new DataChangedMessage(DataChangedType.Cage));
        }
    }

    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    void UpdateFoldings()
    {
        IStirrupFoldingProvider foldingProvider = ServiceLocator.Current.GetInstance<IStirrupFoldingProvider>();

        // The current folding is captured before the list is rebuilt, so it can be kept if the bar
        // type still offers it.
        var currentFolding = Stirrup.Folding;
        var list = foldingProvider.GetFoldings(Stirrup.BarType);
        var currentFoldingListed = list.Exists(x => x == currentFolding?.Name);
        // Notifications are suspended during Clear and AddRange, so the bound view receives one
        // reset instead of one event per item.
        using (Foldings.SuspendNotifications())
        {
            Foldings.Clear();
            Foldings.AddRange(list);
        }
        // Worked cases: an empty list clears the folding. A missing folding, or one not in the new
        // list, is replaced by the first listed name. A listed folding is written back unchanged.
        if (Foldings.Count == 0)
        {
            Stirrup.Folding = null!;
        }

        if (currentFolding == null || !currentFoldingListed)
        {
            if (Foldings.Count > 0)
            {
                Stirrup.Folding = foldingProvider.GetFoldingByName(list[0]);
            }
        }

        if (currentFolding != null && currentFoldingListed)
        {
            Stirrup.Folding = currentFolding;
        }
    }

    /// <summary>
    /// Every bound property, including the rebuilt Foldings list, is announced so the view re-reads
    /// it after Update or Refresh.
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
    }

    public override void Update()
    {
        base.Update();
        UpdateFoldings();
    }

    /// <summary>
    /// Foldings are rebuilt before notifications are raised, so the view sees a folding that
    /// matches the bar type.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        UpdateFoldings();
        RefreshResults();
    }
}
