/*
 * Holds the state and results of a scientific validation run. RunContext gathers what one run
 * passes between its steps: folder, reports directory, main view model, referential service, log,
 * start time and progress counters. ProjectReport records one project's path, status text,
 * comparison report and error message, set once in its constructor and read-only afterwards.
 */
using Bootstrap;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Files;
using Providers.Files.Validation;
using ScageBusinessLibrary.Validation;
using System;
using System.Printing;
using ViewModels.Messages;
using ViewModels.ViewModel;

namespace Scage.Validation
{
    internal sealed class RunContext
    {
        public string FolderName;
        public string ReportsDirectory;
        public MainViewModel MainViewModel;
        public IScientificReferentialService Service;
        public ValidationLog Log;
        public DateTime StartDate;
        public int CurrentIndex;
        public int TotalProjects;
    }

    internal class ProjectReport
    {
        public ProjectReport(string projectPath, string status, ReferentialComparisonReport report, string errorMessage)
        {
            ProjectPath = projectPath;
            Status = status;
            Report = report;
            ErrorMessage = errorMessage;
        }

        public string ProjectPath { get; }

        public string Status { get; }

        public ReferentialComparisonReport Report { get; }

        public string ErrorMessage { get; }
    }
}
