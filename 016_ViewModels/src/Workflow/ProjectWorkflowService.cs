/*
 * Tracks whether the current case's stored calculation results match its inputs, using the
 * ProjectState values Empty, Partial, Complete and Invalidated. InitializeState derives the state
 * from which result files exist on disk for the case's project and section type. OnInputChanged
 * marks existing results as stale, OnSaveProject deletes stale result files and resets to Empty,
 * and OnCalculationFinished records a finished run. Each state assignment after construction is
 * followed by BroadcastState, so listeners receive a WorkflowStateChangedMessage carrying the new
 * state.
 */
using CommunityToolkit.Mvvm.Messaging;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;

namespace ViewModels.Workflow
{
    public class ProjectWorkflowService : IProjectWorkflowService
    {
        private readonly IMessenger _messenger;

        public ProjectState CurrentState { get; private set; }

        /// <summary>
        /// Results count as usable only after at least the first calculation stage, so Empty and
        /// Invalidated both yield false.
        /// </summary>
        public bool AreResultsSafe => CurrentState == ProjectState.Partial || CurrentState == ProjectState.Complete;

        public ProjectWorkflowService(IMessenger messenger)
        {
            _messenger = messenger;
            // Starts as Empty without broadcasting, so listeners hear a state only once
            // InitializeState or another transition runs.
            CurrentState = ProjectState.Empty;
        }

        public void InitializeState(IScageFile scageFile)
        {
            var projectType = scageFile.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters.ProjectType;
            var sectionType = scageFile.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters.SectionType;
            var projectPath = scageFile.ProjectInfos.ProjectFilePath;
            var caseGuid = scageFile.ProjectCaseManager.CurrentCase.Id;

            // Branch order matters: preliminary-design circular is tested first, so the later
            // circular branch only catches circular sections of other project types, while
            // rectangular sections match regardless of project type.
            if (projectType == ProjectType.PreliminaryDesign && sectionType == WallSectionType.Circular)
            {
                // Circular Standard
                var hasCircPrelim = new CircularPrelimDesignFileResultProvider(projectPath, caseGuid).HasResults();
                var hasCircInteraction = new CircularInteractionDiagramFileResultProvider(projectPath, caseGuid).HasResults();

                // Two result sets map to three states: both present gives Complete, only the first
                // gives Partial, and the interaction diagram alone still gives Empty.
                if (hasCircPrelim && hasCircInteraction)
                    CurrentState = ProjectState.Complete;
                else if (hasCircPrelim)
                    CurrentState = ProjectState.Partial;
                else
                    CurrentState = ProjectState.Empty;
            }
            else if (sectionType == WallSectionType.Rectangular)
            {
                 // Rectangular
                 var hasRectM1 = new Module1RectangularFileResultProvider(projectPath, caseGuid).HasResults();
                 var hasRectCage = new RectangularCageFileResultProvider(projectPath, caseGuid).HasResults();
                 
                 if (hasRectM1 && hasRectCage)
                    CurrentState = ProjectState.Complete;
                 else if (hasRectM1)
                    CurrentState = ProjectState.Partial;
                 else
                    CurrentState = ProjectState.Empty;
            }
            else if (sectionType == WallSectionType.Circular)
            {
                 // Here we just check if Module1 circular results exist.
                 var hasCircM1 = new Module1CircularFileResultProvider(projectPath, caseGuid, true).HasResults();
                 // With a single result set to check, this branch never yields Partial.
                 if (hasCircM1)
                     CurrentState = ProjectState.Complete;
                 else 
                     CurrentState = ProjectState.Empty;
            }
            else
            {
                // Any other section type is treated as having no results.
                CurrentState = ProjectState.Empty;
            }

            BroadcastState();
        }

        public void OnInputChanged()
        {
            // Empty and Invalidated are left unchanged, so repeated edits send only one message
            // and a project with no results is never flagged as stale.
            if (CurrentState != ProjectState.Empty && CurrentState != ProjectState.Invalidated)
            {
                CurrentState = ProjectState.Invalidated;
                BroadcastState();
            }
        }

        public void OnSaveProject(IScageFile scageFile)
        {
            // Only stale results are removed; in any other state, saving leaves both the files and
            // the state untouched. The branches mirror InitializeState, so the same result
            // providers are cleared that were checked.
            if (CurrentState == ProjectState.Invalidated)
            {
                var projectType = scageFile.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters.ProjectType;
                var sectionType = scageFile.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters.SectionType;
                var projectPath = scageFile.ProjectInfos.ProjectFilePath;
                var caseGuid = scageFile.ProjectCaseManager.CurrentCase.Id;

                if (projectType == ProjectType.PreliminaryDesign && sectionType == WallSectionType.Circular)
                {
                    new CircularPrelimDesignFileResultProvider(projectPath, caseGuid).DeleteAllResults();
                    new CircularInteractionDiagramFileResultProvider(projectPath, caseGuid).DeleteAllResults();
                }
                else if (sectionType == WallSectionType.Rectangular)
                {
                    new Module1RectangularFileResultProvider(projectPath, caseGuid).DeleteAllResults();
                    new RectangularCageFileResultProvider(projectPath, caseGuid).DeleteAllResults();
                }
                else if (sectionType == WallSectionType.Circular)
                {
                    new Module1CircularFileResultProvider(projectPath, caseGuid, true).DeleteAllResults();
                }

                // Reset to Empty even when the section type matched no branch and nothing was
                // deleted.
                CurrentState = ProjectState.Empty;
                BroadcastState();
            }
        }

        public void OnCalculationFinished(bool isModule2)
        {
             // A first-stage run gives Partial and a second-stage run gives Complete, whatever the
             // previous state was.
             CurrentState = isModule2 ? ProjectState.Complete : ProjectState.Partial;
             BroadcastState();
        }

        private void BroadcastState()
        {
            // Sent through the injected messenger to whichever recipients are registered for this
            // message type.
            _messenger.Send(new WorkflowStateChangedMessage(CurrentState));
        }
    }

    /// <summary>
    /// Payload for state broadcasts, holding the state value at the time of sending; it cannot
    /// change after construction.
    /// </summary>
    public class WorkflowStateChangedMessage
    {
        public ProjectState State { get; }
        public WorkflowStateChangedMessage(ProjectState state) => State = state;
    }
}
