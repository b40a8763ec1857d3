using System.Linq;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ViewModels.ViewModel.SteelSections;

namespace ViewModels.ViewModel.UlsChecks
{
    /// <summary>
    /// Implements the ViewModel to select envelopes, results are accessible in its inherited base classes.
    /// </summary>
    public class UlsEnvelopesSelectionHandlerViewModel : EnvelopeSelectionHandlerViewModel,
                                                         IUlsEnvelopesSelectionHandlerViewModel
    {
        /// <summary>
        ///     ViewModel Class Constructor.
        /// </summary>
        public UlsEnvelopesSelectionHandlerViewModel(IScageFile scageFile) : base(scageFile)
        {
        }

        protected override void RefreshEnvelopeLines()
        {
            // The selection is captured before the lines are rebuilt, so it can be matched again
            // by envelope number afterwards.
            var selectedEnvelope = _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope;

            foreach (var line in EnvelopeLines)
            {
                // Each old line is disposed before the list is cleared, because the lines are
                // replaced and are not used again.
                line.Dispose();
            }

            EnvelopeLines.Clear();

            // Note: ToList is required, in case we select a phase as being shifted for phase attribution
            //       the enveloppe object is deleted and recreated, we need to take a snapshot of the envelope list so
            //       we can find the selected envelope in then.
            var envelopesThatAppliesTo = Phasage.Envelopes.Where(
                x => Phasage.GetPhasesForEnvelope(x).Any(y => y.LimitState == EnumLimitState.Uls ||
                                                              y.LimitState == EnumLimitState.Sls_Uls))
                                            .ToList();

            // Count is read while the query is being enumerated, so each new line gets a running
            // index starting at 1 (1, 2, 3 for three envelopes).
            EnvelopeLines.AddRange(envelopesThatAppliesTo.Select(x => new LineEnvelopeViewModel
                (EnvelopeLines.Count + 1, x, _context)));

            //preserve selection
            if (selectedEnvelope != null!)
            {
                // This sets the selection to null when no ULS envelope has the old number.
                _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope =
                    envelopesThatAppliesTo.FindFirst(x => x.Number == selectedEnvelope.Number);
            }

            //selection has failed (it was deleted)
            if (selectedEnvelope == null! ||
                _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope == null!)
            {
                //set first
                if (envelopesThatAppliesTo.Count > 0)
                {
                    // If no ULS envelope exists, the selection is left unchanged, so it can stay
                    // null.
                    _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope =
                        envelopesThatAppliesTo[0];
                }
            }

            // One notification is sent for the whole rebuilt list, not one per added line.
            OnPropertyChanged("EnvelopeLines");
        }

        protected override void ManagedDispose()
        {
            base.ManagedDispose();

            // Lines still in the list when the view model is disposed are disposed here too.
            foreach (var instance in EnvelopeLines)
            {
                instance.Dispose();
            }
        }
    }
}
