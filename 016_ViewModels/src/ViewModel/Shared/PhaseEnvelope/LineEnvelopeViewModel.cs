/*
 * Presents one envelope as a table row showing its number, name, ULS and SLS situation choices, a
 * summary text, the phases that reference it, and its editable SLS sigma zones. Update rebuilds
 * the zone and phase child view models from the envelope and gives each phase a palette colour in
 * order. The constructor calls Update, so the children exist as soon as the row is created. Edits
 * write through to the envelope and the phasage, then announce themselves with a
 * DataChangedMessage or an OnChangePhaseSelectionMessage. Child view models are disposed on each
 * rebuild, on removal and when the row is disposed.
 */
using System.Linq;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Common;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using ViewModels.Messages;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope;

public interface ILineEnvelopeViewModel : IViewModelBased
{
    public EnumUnitSystem UnitSystem { get; }
    public int Number { get; set; }
    public string Name { get; set; }

    public IEnvelope Envelope { get; }

    public bool EnableUlsSituation { get; }
    public EnumUlsSituation UlsSituation { get; set; }
    public string UlsSituationName { get; }
    public bool EnableSlsSituation { get; }
    public EnumSlsSituation SlsSituation { get; set; }
    public string SlsSituationName { get; }

    public string LimitStatesSummary { get; }

    public RangeObservableCollection<ILinePhaseViewModel> RelatedPhases { get; }
    public ILinePhaseViewModel? SelectedPhase { get; set; }

    public RangeObservableCollection<ILineSigmaSlsZoneViewModel> LineSigmaSlsZones { get; }
    public ILineSigmaSlsZoneViewModel? SelectedLineSigmaSlsZones { get; set; }
    public RelayCommand AddSlsLineCommand { get; }
    public RelayCommand<ILineSigmaSlsZoneViewModel> RemoveSlsLineCommand { get; }
    public void AddSlsLine();
    public void RemoveSlsLine(ILineSigmaSlsZoneViewModel line);

    public EnvelopeGraphResult? ResultsUls { get; set; }
    public EnvelopeGraphResult? ResultsSls { get; set; }
    
    public void ResetPhaseSelection();
}

public class LineEnvelopeViewModel : UndoableDataVm<IScageFile>, ILineEnvelopeViewModel
{
    private readonly IEnvelope _envelope;
    private readonly IPhasage _phasage;
    
    private int _number;

    private IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;

    public RangeObservableCollection<ILinePhaseViewModel> RelatedPhases { get; } = [];

    public new EnumUnitSystem UnitSystem { get; }
    
    /// <summary>
    /// The setter changes only the row number. _envelope.Number is written once, in the
    /// constructor.
    /// </summary>
    public int Number
    {
        get => _number;
        set
        {
            _number = value;
            OnPropertyChanged(nameof(Number));
        }
    }

    public string Name
    {
        get => _envelope.Name;
        set
        {
            _envelope.Name = value;
            OnPropertyChanged(nameof(Name));
        }
    }
    
    /// <summary>
    /// ULS is offered when any related phase either has an unlocked limit state or is locked to Uls
    /// or Sls_Uls. For example, one phase locked to Sls alone disables it, and an envelope with no
    /// phases also gets false.
    /// </summary>
    public bool EnableUlsSituation => _phasage.GetPhasesForEnvelope(_envelope).ToList().Exists(x => !x.IsLimitStateLocked || x.LimitState == EnumLimitState.Uls || x.LimitState == EnumLimitState.Sls_Uls);

    public EnumUlsSituation UlsSituation
    {
        get => _envelope.UlsSituation;
        set
        {
            // An unchanged value returns early, so no DataChangedMessage is sent. A real change
            // broadcasts DataChangedType.All.
            if (_envelope.UlsSituation == value)
            {
                return;
            }

            _envelope.UlsSituation = value;
            OnPropertyChanged(nameof(UlsSituation));
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.All, nameof(UlsSituation)));
        }
    }
    
    public bool EnableSlsSituation => _phasage.GetPhasesForEnvelope(_envelope).ToList().Exists(x => !x.IsLimitStateLocked || x.LimitState == EnumLimitState.Sls || x.LimitState == EnumLimitState.Sls_Uls);

    public EnumSlsSituation SlsSituation
    {
        get => _envelope.SlsSituation;
        set
        {
            if (_envelope.SlsSituation == value)
            {
                return;
            }

            _envelope.SlsSituation = value;
            OnPropertyChanged(nameof(SlsSituation));
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.All, nameof(SlsSituation)));
        }
    }
    
    /// <summary>
    /// The resource key is the enum type name, an underscore and the value name.
    /// </summary>
    public string UlsSituationName => LocalizationProvider.Get($"{nameof(EnumUlsSituation)}_{UlsSituation}");
    public string SlsSituationName => LocalizationProvider.Get($"{nameof(EnumSlsSituation)}_{SlsSituation}");
    
    public string LimitStatesSummary
    {
        get
        {
            // With both enabled, the text reads "SLS label - SLS situation / ULS label - ULS
            // situation". With neither enabled, it is an empty string.
            if (EnableUlsSituation && EnableSlsSituation)
            {
                return $"{LocalizationProvider.Get("EnumLimitState_Sls")} - {SlsSituationName} / {LocalizationProvider.Get("EnumLimitState_Uls")} - {UlsSituationName}";
            }
            else if (EnableUlsSituation)
            {
                return LocalizationProvider.Get("EnumLimitState_Uls") + " - " + UlsSituationName;
            }
            else if (EnableSlsSituation)
            {
                return LocalizationProvider.Get("EnumLimitState_Sls") + " - " + SlsSituationName;
            }

            return "";
        }
    }

    public ILinePhaseViewModel? SelectedPhase
    {
        get
        {
            // Only the row of the selected envelope can report a selected phase. This is how other
            // rows clear after ResetPhaseSelection.
            if (_envelope != _phasage.SelectedEnvelope)
            {
                return null;
            }

            foreach (var phaseViewModel in RelatedPhases)
            {
                // Matches the phasage's selected phase by reference against each child's Phase.
                if (_phasage.SelectedPhase == phaseViewModel.Phase)
                {
                    return phaseViewModel;
                }
            }

            return null;
        }
        set
        {
            // A null from the view is ignored and the phasage selection is kept.
            if (value == null)
                return;
            
            _phasage.SelectedPhase = value.Phase;
            // The handler for this message moves the selected envelope to the phase's reference
            // envelope when it differs.
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new OnChangePhaseSelectionMessage());
            OnPropertyChanged(nameof(SelectedPhase));
        }
    }

    public IEnvelope Envelope => _envelope;
    public RangeObservableCollection<ILineSigmaSlsZoneViewModel> LineSigmaSlsZones { get; } = [];

    public ILineSigmaSlsZoneViewModel? SelectedLineSigmaSlsZones { get; set; }

    public EnvelopeGraphResult? ResultsUls { get; set; }
    public EnvelopeGraphResult? ResultsSls { get; set; }
    
    public LineEnvelopeViewModel(int lineNumber, IEnvelope envelope, IScageFile scageFile) : base(scageFile)
    {
        // The number goes to both the row and the envelope. _phasage is captured once from the
        // case that is current at construction, while Project re-resolves on each access.
        Number = lineNumber;
        _envelope = envelope;
        _envelope.Number = lineNumber;
        _phasage = Project.Phasage;
        
        // Must run after _envelope and _phasage are set, because Update reads both.
        Update();
        
        AddSlsLineCommand = new RelayCommand(AddSlsLine);
        RemoveSlsLineCommand = new RelayCommand<ILineSigmaSlsZoneViewModel>(RemoveSlsLine);
    }
    
    public void ResetPhaseSelection()
    {
        OnPropertyChanged(nameof(SelectedPhase));
    }

    public override void Update()
    {
        base.Update();
        foreach (var l in LineSigmaSlsZones)
        {
            l.Dispose();
        }
        LineSigmaSlsZones.Clear();
        // Each zone view model gets a callback that broadcasts a Module1 DataChangedMessage.
        LineSigmaSlsZones.AddRange(_envelope.SigmaSlsZones.Select(x => new LineSigmaSlsZoneViewModel(x, _context, () =>
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1, nameof(Update)));
        })));

        // A fresh enumerator on every Update restarts the colours, so phase n gets colour (n - 1)
        // mod 14; for example, the fifteenth phase reuses the first colour.
        var _lineColorEnumerator = new LineColorEnumerator();
        
        var phases = _phasage.GetPhasesForEnvelope(_envelope);
        
        // The old phase rows are disposed before the collection is cleared and refilled.
        foreach (var l in RelatedPhases)
        {
            l.Dispose();
        }
        RelatedPhases.Clear();
        RelatedPhases.AddRange(phases.Select(x =>
        {
            var l = new LinePhaseViewModel(x, _context);
            l.Color = _lineColorEnumerator.Current;
            _lineColorEnumerator.MoveNext();
            return l;
        }));
    }
    
    public override void Refresh()
    {
        base.Refresh();
        
        OnPropertyChanged(nameof(SelectedPhase));
        
        OnPropertyChanged(nameof(Name));
        OnPropertyChanged(nameof(Number));
        OnPropertyChanged(nameof(EnableUlsSituation));
        OnPropertyChanged(nameof(UlsSituation));
        OnPropertyChanged(nameof(UlsSituationName));
        OnPropertyChanged(nameof(EnableSlsSituation));
        OnPropertyChanged(nameof(SlsSituation));
        OnPropertyChanged(nameof(SlsSituationName));
        OnPropertyChanged(nameof(LimitStatesSummary));
        OnPropertyChanged(nameof(LineSigmaSlsZones));

        // Children refresh after this row has raised its own property changes.
        foreach (var ls in LineSigmaSlsZones)
        {
            ls.Refresh();
        }
        OnPropertyChanged(nameof(RelatedPhases));
        foreach (var phase in RelatedPhases)
        {
            phase.Refresh();
        }
    }

    ///////////////////////////////////////////////////
    /// LineSigmaSlsZones
    ///////////////////////////////////////////////////
    public RelayCommand AddSlsLineCommand { get; }
    public RelayCommand<ILineSigmaSlsZoneViewModel> RemoveSlsLineCommand { get; }

    public void AddSlsLine()
    {
        AddSlsLineWithDefaultValues();
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1, nameof(AddSlsLine)));
    }

    private void AddSlsLineWithDefaultValues()
    {
        // The new zone is appended to both the envelope and LineSigmaSlsZones, which keeps the two
        // lists index-aligned.
        var sigmaSlsZone = new SigmaSlsZone();
        _envelope.SigmaSlsZones.Add(sigmaSlsZone);
        LineSigmaSlsZones.Add(new LineSigmaSlsZoneViewModel(sigmaSlsZone, _context, () =>
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1, nameof(AddSlsLineWithDefaultValues)));
        }));
    }

    public void RemoveSlsLine(ILineSigmaSlsZoneViewModel line)
    {
        // The position in LineSigmaSlsZones is used to remove from _envelope.SigmaSlsZones. This
        // relies on both lists having the same order, which Update and AddSlsLineWithDefaultValues
        // maintain.
        var index = LineSigmaSlsZones.IndexOf(line);
        // A line that is not in this row is ignored, and no message is sent.
        if (index == -1)
        {
            return;
        }

        LineSigmaSlsZones.Remove(line);
        line.Dispose();
        _envelope.SigmaSlsZones.RemoveAt(index);
        OnPropertyChanged(nameof(LineSigmaSlsZones));
        
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1, nameof(RemoveSlsLine)));
    }
    
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        // Zone and phase rows are owned here and are disposed with this row.
        foreach (var l in LineSigmaSlsZones)
        {
            l.Dispose();
        }
        foreach (var l in RelatedPhases)
        {
            l.Dispose();
        }
    }
}
