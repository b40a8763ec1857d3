/*
 * Keeps a list of per-envelope row view models in step with the current case's phasage and mirrors
 * that phasage's selected envelope. Update rebuilds the rows and then points the selection at the
 * envelope with the same number. SelectedEnvelope has no field of its own: it reads and writes
 * Phasage.SelectedEnvelope and matches rows by envelope number. When an
 * OnChangePhaseSelectionMessage arrives, the selected envelope switches to the reference envelope
 * of the selected phase. Both that handler and the SelectedEnvelope setter broadcast a
 * RefreshMessage. Rows are disposed on every rebuild and when this object is disposed.
 */
using System.Linq;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Common;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using ViewModels.Messages;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope;

public partial interface IEnvelopeSelectionHandlerViewModel : IUndoableDataVm<IScageFile>
{
}

public class EnvelopeSelectionHandlerViewModel : UndoableDataVm<IScageFile>, IEnvelopeSelectionHandlerViewModel
{
    public EnvelopeSelectionHandlerViewModel(IScageFile scageFile) : base(scageFile)
    {
        // Starts empty; rows appear only once Update runs RefreshEnvelopeLines.
        EnvelopeLines = [];
    }
    
    protected IProjectInfos ProjectInfos => _context.ProjectInfos;
    protected IPhasage Phasage => Project.Phasage;
    /// <summary>
    /// Project, Phasage and ScageCase resolve the current case on every access, so they follow a
    /// switch of case without being reset.
    /// </summary>
    protected IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;
    protected IScageCase ScageCase => _context.ProjectCaseManager.CurrentCase;
    public new EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    public RangeObservableCollection<ILineEnvelopeViewModel> EnvelopeLines { get; }

    public ILineEnvelopeViewModel? SelectedEnvelope 
    {
        get
        {
            if (Project.Phasage.SelectedEnvelope == null)
                return null;
            // Matches on Number rather than reference, so the selection still finds its row after
            // the rows are rebuilt with new view model instances.
            return EnvelopeLines.FindFirst(x => x.Envelope.Number == Project.Phasage.SelectedEnvelope.Number);
        }
        set
        {
            // A null from the view is ignored, so clearing the UI selection never clears the
            // phasage selection.
            if (value == null)
                return;
            
            Project.Phasage.SelectedEnvelope = value.Envelope;
            
            // The other rows re-read SelectedPhase, which returns null for rows whose envelope is
            // not the selected one, so they drop their highlighted phase.
            foreach (var l in EnvelopeLines)
            {
                if (l != value)
                    l.ResetPhaseSelection();
            }

            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }
    }

    public override void ConnectMessaging()
    {
        base.ConnectMessaging();
        
        ServiceLocator.Current.GetInstance<IMessenger>().Register<EnvelopeSelectionHandlerViewModel, OnChangePhaseSelectionMessage>(
            this,
            (r, m) =>
            {
                if (Project.Phasage.SelectedPhase != null)
                {
                    // Changes the envelope only when the newly selected phase belongs to a
                    // different envelope than the one already selected.
                    if (Project.Phasage.SelectedEnvelope != Project.Phasage.SelectedPhase.RefEnvelope)
                    {
                        Project.Phasage.SelectedEnvelope = Project.Phasage.SelectedPhase.RefEnvelope;
                        OnPropertyChanged(nameof(SelectedEnvelope));

                        foreach (var l in EnvelopeLines)
                        {
                            l.ResetPhaseSelection();
                        }
                    }
                }

                // A refresh is broadcast even when the selected envelope did not change.
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            });
    }
    
    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
    }

    protected virtual void Notify(DataChangedType changedType)
    {
        // Notify all we want to be refreshed
        if (SelectedEnvelope != null)
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }
    }

    public override void Refresh()
    {
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(EnvelopeLines));
        OnPropertyChanged(nameof(SelectedEnvelope));

        foreach (var envelopeLine in EnvelopeLines)
        {
            (envelopeLine as IViewModelBased)?.Refresh();
        }
    }
    
    public override void Update()
    {
        base.Update();
        RefreshEnvelopeLines();
    }
    
    protected virtual void RefreshEnvelopeLines()
    {
        // Captured before the rows are rebuilt, because each new row writes its line number onto
        // its envelope.
        var currentSelectedEnvelope = _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope;
        
        foreach (var l in EnvelopeLines)
        {
            l.Dispose();
        }
        EnvelopeLines.Clear();
        // Each row's number is read from EnvelopeLines.Count when the lazy Select creates it. The
        // constructor copies that number onto the envelope, and both SelectedEnvelope and the
        // lookup below match on it.
        EnvelopeLines.AddRange(Phasage.Envelopes.Select(x => new LineEnvelopeViewModel(EnvelopeLines.Count + 1, x, _context)));

        if (currentSelectedEnvelope != null)
        {
            // Re-selects by the captured envelope's number. That number now holds the value the
            // rebuild just assigned.
            _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope = _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.Envelopes.FindFirst(x => x.Number == currentSelectedEnvelope.Number);
        }

        // Runs after the rows are built. Each row builds its LineSigmaSlsZones in its constructor,
        // so any zone this call adds to an envelope shows up in that row only after its next
        // Update.
        Phasage.Envelopes.ForEach(x => Project.AddSlsSigmaLineWithDefaultValue(x));
        
        OnPropertyChanged(nameof(EnvelopeLines));
    }
    
    protected override void ManagedDispose()
    {
        // Rows are owned by this handler and are disposed along with it.
        base.ManagedDispose();
        foreach (var l in EnvelopeLines)
        {
            l.Dispose();
        }
    }
}
