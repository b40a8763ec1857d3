/*
 * Builds the envelope lines for the SLS checks and keeps the project's selected envelope
 * consistent with them. It keeps only envelopes that have at least one phase in state Sls or
 * Sls_Uls. It then tries to select the earlier envelope again by its number, and otherwise selects
 * the first remaining one. Old line view models are disposed before the list is rebuilt and again
 * when this view model is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.ViewModel.SlsChecks;

public class SlsEnvelopesSelectionHandlerViewModel :
    EnvelopeSelectionHandlerViewModel,
    ISlsEnvelopesSelectionHandlerViewModel
{
    #region Constructors

    /// <summary>
    ///     Standard constructors
    /// </summary>
    /// <param name="scageFile"></param>
    public SlsEnvelopesSelectionHandlerViewModel(IScageFile scageFile) : base(scageFile)
    {
    }

    #endregion

    #region Protected methods

    protected override void RefreshEnvelopeLines()
    {
        // The selection is captured before the lines are rebuilt, because the block below
        // overwrites it.
        IEnvelope selectedEnvelope = _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope;
        foreach (ILineEnvelopeViewModel lineEnvelopeViewModel in EnvelopeLines)
        {
            lineEnvelopeViewModel.Dispose();
        }

        // The lines were disposed just above, so they are cleared before new ones are added.
        EnvelopeLines.Clear();

        // An envelope is kept if any of its phases is Sls or Sls_Uls; envelopes with only other
        // phases are dropped.
        List<IEnvelope> envelopes = Phasage.Envelopes.Where(x =>
                Phasage.GetPhasesForEnvelope(x).Any(y =>
                    y.LimitState == EnumLimitState.Sls ||
                    y.LimitState == EnumLimitState.Sls_Uls))
            .ToList();

        EnvelopeLines.AddRange(envelopes
            .Select(x => new LineEnvelopeViewModel(EnvelopeLines.Count + 1, x, _context)));

        //Try to select envelope selected earlier
        if (selectedEnvelope != null)
        {
            // The envelope is matched by Number and not by reference, and the result is taken from
            // the filtered list only.
            _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope =
                envelopes.FindFirst(x => x.Number == selectedEnvelope.Number);
        }

        //Else, get the first envelope
        if (selectedEnvelope == null || _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope == null)
        {
            // When no envelope passes the filter, the selection is left as it stands.
            if (envelopes.Count > 0)
            {
                _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope = envelopes[0];
            }
        }

        OnPropertyChanged(nameof(EnvelopeLines));
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        // The lines are disposed here but not removed from EnvelopeLines.
        foreach (ILineEnvelopeViewModel lineEnvelopeViewModel in EnvelopeLines)
        {
            lineEnvelopeViewModel.Dispose();
        }
    }

    #endregion
}
