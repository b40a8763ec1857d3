/*
 * Defines the project's workflow states and the service that tracks them. Callers initialize the
 * service from a file, then report input changes, saves and finished calculations to it.
 */
using ScageBusinessLibrary;

namespace ViewModels.Workflow
{
    public enum ProjectState
    {
        Empty,
        Partial,
        Complete,
        Invalidated
    }

    public interface IProjectWorkflowService
    {
        ProjectState CurrentState { get; }
        bool AreResultsSafe { get; }

        void InitializeState(IScageFile scageFile);

        void OnInputChanged();

        void OnSaveProject(IScageFile scageFile);

        void OnCalculationFinished(bool isModule2);
    }
}
