/*
 * Starts the WPF program and routes its command line. A splash shows unless a batch flag appears;
 * at startup the main window is built, and any arguments are parsed before it is shown. One
 * argument opens a project, or imports a K4P, K5P or K6P file through a wizard, while a flag
 * followed by a path runs validation or sealing and then shuts down. Errors are logged and shown
 * by HandleError, and exit shuts the calculation provider down.
 */
using Bootstrap;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Calculation;
using Scage.Controls.KReaOpeningWizard;
using Scage.Utils;
using Scage.Validation;
using ScageBusinessLibrary.Phasage;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using SydeNo.Localisation;
using SydeNo.Logging;
using ViewModels.Messages;
using ViewModels.ViewModel;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ViewModels.ViewModel.SteelSections;

namespace Scage
{
    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
	{
        /// <summary>
        /// Passed to AttachConsole to join the console of the parent process, such as the shell
        /// that launched the program.
        /// </summary>
        private const int ATTACH_PARENT_PROCESS = -1;

        public App()
        {
            Dispatcher.UnhandledException += OnDispatcherUnhandledException;

            // Skip(1) drops the executable path that GetCommandLineArgs puts first; batch runs get
            // no splash.
            if (!IsBatchMode(Environment.GetCommandLineArgs().Skip(1).ToArray()))
            {
                LoadingSplashWindow.ShowSplash();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            ScageCalculationProvider.Shutdown();
            base.OnExit(e);
        }

        /// <summary>
        /// Matches a flag at any position, unlike ParseArgumentsAsync, which only acts on a flag in
        /// the first slot.
        /// </summary>
        private static bool IsBatchMode(string[] args)
        {
            return args.Any(a => a == "-v" || a == "--validate" || a == "--valid" || a == "--validation" || a == "--seal");
        }

        private async void AppStartupAsync(object sender, System.Windows.StartupEventArgs e)
        {
            MainWindow mainWindow = null;
            try
            {
                mainWindow = new MainWindow();
                mainWindow.ContentRendered += (s, args) =>
                {
                    mainWindow.Activate();
                    LoadingSplashWindow.CloseSplash();
                };

                // With arguments the splash is closed at once, so neither the import wizard nor a
                // batch run sits under it.
                if (e.Args.Length != 0)
                {
                    LoadingSplashWindow.CloseSplash();
                    await ParseArgumentsAsync(e.Args, mainWindow);
                }

                mainWindow.Show();
            }
            catch (Exception ex)
            {
                HandleError(ex);
                // The program ends itself here, as after a batch run, so closing asks nothing.
                if (mainWindow != null)
                    mainWindow.AskToSaveOnClose = false;
                this.Shutdown();
            }
        }

        [DllImport("kernel32.dll", EntryPoint = "AttachConsole")]
        private static extern bool AttachConsole(int dwProcessId);

        [DllImport("kernel32.dll", EntryPoint = "AllocConsole")]
        private static extern bool AllocConsole();

        private async Task ParseArgumentsAsync(string[] eArgs, MainWindow mainWindow)
        {
            // --verbose is matched case-insensitively at any position and removed; for example,
            // --verbose --seal folder gives filteredArgs [--seal, folder] and seals folder with
            // console output.
            bool verbose = eArgs.Any(a => string.Equals(a, "--verbose", StringComparison.OrdinalIgnoreCase));
            var filteredArgs = eArgs.Where(a => !string.Equals(a, "--verbose", StringComparison.OrdinalIgnoreCase)).ToArray();

            // One remaining argument is a file to open; with more, only the first two are read,
            // and an unknown first flag does nothing.
            if (filteredArgs.Length == 1)
            {
                this.OpenFileArgument(filteredArgs[0], mainWindow);
            }
            else if (filteredArgs.Length > 1)
            {
                if (filteredArgs[0] == "-v" || filteredArgs[0] == "--validate" || filteredArgs[0] == "--valid" || filteredArgs[0] == "--validation")
                {
                    if (verbose)
                        EnsureConsoleAttached();
                    await ScientificValidationHelper.StartValidationAsync(filteredArgs[1], mainWindow, verbose);
                    mainWindow.AskToSaveOnClose = false;
                    this.Shutdown();
                }
                else if (filteredArgs[0] == "--seal")
                {
                    if (verbose)
                        EnsureConsoleAttached();
                    await ScientificValidationHelper.StartSealingAsync(filteredArgs[1], mainWindow, verbose);
                    mainWindow.AskToSaveOnClose = false;
                    this.Shutdown();
                }
            }
        }

        private static void EnsureConsoleAttached()
        {
            // Attaching fails when the parent process has no console, and a new console window is
            // then allocated instead.
            if (!AttachConsole(ATTACH_PARENT_PROCESS))
            {
                AllocConsole();
            }

            // Console writers are rebound to the freshly attached standard streams, with AutoFlush
            // so each line shows up at once.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        }

        private void OpenFileArgument(string filename, MainWindow mainWindow)
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Error("Opening file " + filename);

            // A missing file, another DataContext or an unmatched extension is ignored, and the
            // window opens without a project.
            if (File.Exists(filename))
            {
                if (mainWindow.DataContext is IMainViewModel mainViewModel)
                {
                    if (Path.GetExtension(filename) == ".scg")
                    {
                        mainViewModel.OpenFileCommand.Execute(filename);
                    }
                    else if (Path.GetExtension(filename).ToUpper() == ".K4P" || Path.GetExtension(filename).ToUpper() == ".K5P" || Path.GetExtension(filename).ToUpper() == ".K6P")
                    {
						// Create the new file
						mainViewModel.NewFileCommand.Execute(null);

                        // If any link of this chain is null, the import stops after the blank
                        // project is created.
                        if (mainViewModel.PhasesEnvelopesViewModel?.PhasesViewModel?.FirstPhaseSource?.PhaseSource != null)
                        {
                            // The first phase is pointed at the import file as a Krea source
                            // before the wizard opens on the same view model.
                            mainViewModel.PhasesEnvelopesViewModel.PhasesViewModel.FirstPhaseSource.SelectedSource = EnumPhaseSourceType.Krea;
                            mainViewModel.PhasesEnvelopesViewModel.PhasesViewModel.FirstPhaseSource.InternalEffortFile = filename;

                            KReaProjectCreationWizard window = new KReaProjectCreationWizard() { DataContext = mainViewModel };
                            bool? result = window.ShowDialog();
                            // ShowDialog gives null or false when the wizard is cancelled or
                            // closed; the program then ends without asking to save.
                            if (result == null || !result.Value)
                            {
                                // Wizard cancelled, close the app
                                mainWindow.AskToSaveOnClose = false;
                                this.Shutdown();
                                return;
                            }

                            // Once accepted, the phase list is reloaded from the new source before
                            // the envelope calculation is run on it.
                            mainViewModel.PhasesEnvelopesViewModel.PhasesViewModel.ReloadPhasesListCommand.Execute(null);

							mainViewModel.PhasesEnvelopesSteelDesignViewModel.EnvelopesViewModel.AlCalculationCommand.Execute(null);
						}
                    }
                }
            }
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            this.HandleError(e.Exception);
        }

        private void HandleError(Exception exception)
        {
            // The splash is closed first so it does not stay on screen beside the error box.
            LoadingSplashWindow.CloseSplash();

            var logger = ServiceLocator.Current.GetInstance<ILoggerService>();

            logger.Error(exception.Message);
            logger.Error(exception.InnerException?.ToString());
            logger.Error(exception.StackTrace);

            MessageBox.Show(LocalizationProvider.Get("UnexpectedErrorOccurred") + Environment.NewLine + exception.Message, LocalizationProvider.Get("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
