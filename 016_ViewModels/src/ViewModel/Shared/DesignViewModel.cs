/*
 * Provides the base for a card that edits a list of design lines of one parameter type.
 * DesignLines holds the lines, and DesignLinesViewSource presents them sorted by Level,
 * descending. The view is re-sorted whenever a ReorderCollectionMessage arrives on the shared
 * messenger. Subclasses implement adding, removing and loading lines and Notify. The base wires
 * the commands, records selection changes through StackUndo and broadcasts
 * SelectionChangedMessage. Update, Refresh and disposal are forwarded to every line.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Wall;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using SydeNo.ModelUtils;
using ViewModels.Messages;
using ViewModels.ViewModel.Cards;
using ViewModels.ViewModel.Data;

namespace ViewModels.ViewModel.Shared;

public abstract class DesignViewModel<TDesignParameters, TLineDesignViewModel> : CardViewModel,
                                                                                IDesignViewModel<TDesignParameters, TLineDesignViewModel>
    where TDesignParameters : IDesignParameters
    where TLineDesignViewModel : ILineDesignViewModel<TDesignParameters>

{
    TLineDesignViewModel? _selectedLineDesignViewModel;
    private ICommand? _addLineCommand;
    private ICommand? _removeLineCommand;

    protected abstract IReinforcedConcreteCalculator? Calculator { get; }

    protected abstract void AddLine();
    public abstract void Notify();
    public abstract void SetDatas(IScageFile scageFile, bool addNewLine);
    protected abstract void RemoveLine(TLineDesignViewModel line);

    public DesignViewModel(IScageFile scageFile) : base(scageFile)
    {
        // The view source wraps the live collection, so lines added or removed in DesignLines show
        // up in the sorted view.
        DesignLinesViewSource = new CollectionViewSource { Source = DesignLines };
        // nameof(Resources.Strings.Level) yields the text "Level", so the sort uses each line's
        // Level property, highest first.
        DesignLinesViewSource.SortDescriptions.Add(new SortDescription(nameof(Resources.Strings.Level), ListSortDirection.Descending));
        // A reorder message only refreshes the view so the sort is applied again. The collection
        // order itself stays unchanged.
        CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.Register<DesignViewModel<TDesignParameters, TLineDesignViewModel>, ReorderCollectionMessage>(ServiceLocator.Current.GetInstance<IMessenger>(), this, (r, m) => r.OnReorderMessage());
    }

    public ObservableCollection<TLineDesignViewModel> DesignLines { get; protected set; } = [];

    protected IProjectInfos? ProjectInfos => _context.ProjectInfos;

    /// <summary>
    /// Each read returns a new collection copied from the static list, so a caller that edits it
    /// cannot change what other bindings see.
    /// </summary>
    public static ObservableCollection<EnumUlsSituation> UlsSituations => new(ScageUlsSituations);

    private static readonly ObservableCollection<EnumUlsSituation> ScageUlsSituations =
    [
        EnumUlsSituation.Transient,
        EnumUlsSituation.Accidental,
        EnumUlsSituation.Seismic
    ];

    public static ObservableCollection<EnumSlsSituation> SlsSituations => new(ScageSlsSituations);

    private static readonly ObservableCollection<EnumSlsSituation> ScageSlsSituations =
    [
        EnumSlsSituation.Permanent,
        EnumSlsSituation.Frequent
    ];


    public TLineDesignViewModel? SelectedLineDesignViewModel
    {
        get => _selectedLineDesignViewModel;
        set
        {
            // Setting the current instance again is ignored, so it records no undo entry and sends
            // no SelectionChangedMessage.
            if (ReferenceEquals(value, _selectedLineDesignViewModel)) return;
            // The stored value is whatever StackUndo returns, given the new value, the previous
            // selection and the property name.
            _selectedLineDesignViewModel = StackUndo(value, SelectedLineDesignViewModel, nameof(SelectedLineDesignViewModel));
            OnPropertyChanged();
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new SelectionChangedMessage());
        }
    }
    public CollectionViewSource DesignLinesViewSource { get; set; }
    public string? Title { get; set; }

    /// <summary>
    /// These unit labels dereference ProjectInfos with the null-forgiving operator. They must be
    /// read only when the context has project infos, otherwise the access throws.
    /// </summary>
    public string ForceUnit => "[" + KiloNewtonForceDataFormater.GetUnit(ProjectInfos!.UnitSystem) + "]";
    public string TorqueUnit => "[" + TorqueDataFormater.GetUnit(ProjectInfos!.UnitSystem) + "]";
    public string LengthUnit => "[" + MeterLengthDataFormater.GetUnit(ProjectInfos!.UnitSystem) + "]";
    public string MiliLengthUnit => "[" + MilimeterLengthDataFormater.GetUnit(ProjectInfos!.UnitSystem) + "]";
    public string AreaUnit => "[" + SquareCentimeterAreaDataFormater.GetUnit(ProjectInfos!.UnitSystem) + "]";
    public string PressureUnit => "[" + PressureDataFormater.GetUnit(ProjectInfos!.UnitSystem) + "]";
    /// <summary>
    /// Combines two unit labels, for example the area and length labels of the unit system joined
    /// by a slash inside brackets.
    /// </summary>
    public string AreaUnitPerMeter => $"[{SquareCentimeterAreaDataFormater.GetUnit(ProjectInfos!.UnitSystem)}/{MeterLengthDataFormater.GetUnit(ProjectInfos!.UnitSystem)}]";
    public string CentimeterLengthUnit => "[" + CentimeterLengthDataFormater.GetUnit(ProjectInfos!.UnitSystem) + "]";


    public ICommand AddLineCommand
    {
        get
        {
            _addLineCommand ??= new CommunityToolkit.Mvvm.Input.RelayCommand(() => { AddLine(); });
            return _addLineCommand;
        }
    }
    /// <summary>
    /// The command parameter from the view is passed straight to RemoveLine as the line to remove.
    /// </summary>
    public ICommand RemoveLineCommand => _removeLineCommand ??= new CommunityToolkit.Mvvm.Input.RelayCommand<TLineDesignViewModel>(RemoveLine!);

    private void OnReorderMessage()
    {
        DesignLinesViewSource.View.Refresh();
    }



    public override void Update()
    {
        base.Update();
        foreach (var line in DesignLines)
            line.Update();
    }

    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(DesignLines));
        // Iterates a copy, so a line whose Refresh changes DesignLines does not invalidate the
        // enumeration.
        foreach (var line in DesignLines.ToList())
            line.Refresh();
        // The unit labels are recomputed on read, so raising them is enough to show a changed unit
        // system.
        OnPropertyChanged(nameof(ForceUnit));
        OnPropertyChanged(nameof(TorqueUnit));
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(MiliLengthUnit));
        OnPropertyChanged(nameof(AreaUnit));
        OnPropertyChanged(nameof(PressureUnit));
        OnPropertyChanged(nameof(AreaUnitPerMeter));
        OnPropertyChanged(nameof(CentimeterLengthUnit));
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();

        // Lines are disposed but stay in DesignLines.
        foreach (var line in DesignLines)
            line.Dispose();
    }
}
