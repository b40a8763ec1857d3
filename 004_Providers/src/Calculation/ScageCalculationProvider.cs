/*
 * Runs the desktop program's calculations on a separate kernel process and leaves the results in
 * the project's result file. Project calculations choose a path from the current case's section
 * type and project type. They build one kernel input per envelope, or one for the whole project,
 * and send each through Run. Section calculations send a single caller and hand back its Output.
 * Every request goes through one static KernelCaller, created on first use under _kernelLock with
 * ports taken from the OS at that moment, and Shutdown disposes it so that a later request starts
 * a fresh kernel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CommonServiceLocator;
using Providers.Files.Results;
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Wall;
using SydeNo.InterProcessCommunication.UserInterface;
using SydeNo.Logging;

namespace Providers.Calculation
{
    /// <summary>
    /// Starts the kernel program once (through one shared KernelCaller, on free local ports) and
    /// runs the callers of this folder on it. Kernel argument i is the port of service i.
    /// </summary>
    public class ScageCalculationProvider : IScageCalculationProvider
    {
        /// <summary>
        /// File name stem of the kernel; ProcessName and FindKernelPath add the launcher or .dll
        /// extension to it.
        /// </summary>
        private const string KernelAssemblyName = "KernelScage";
        /// <summary>
        /// Number of local ports handed to the kernel when it is started; every service number
        /// below must stay under it.
        /// </summary>
        private const int ServiceCount = 9;

        /// <summary>
        /// Service numbers passed with each request to KernelCaller.StartCalculation, one per kind
        /// of calculation.
        /// </summary>
        private const int RectangularDesignService = 0;
        private const int Module1RectangularService = 1;
        private const int Module2RectangularService = 2;
        private const int CircularDesignService = 3;
        private const int Module1CircularService = 4;
        private const int CircularPreliminaryDesignService = 5;
        private const int CircularInteractionDiagramService = 6;
        private const int TSectionDesignService = 7;

        /// <summary>
        /// Static, so all provider instances share one kernel; the lock guards creating and
        /// disposing the caller, while StartCalculation itself runs outside it.
        /// </summary>
        private static readonly object _kernelLock = new object();
        private static KernelCaller _kernelCaller;

        /// <summary>
        /// File name of the kernel program, relative to the program folder: the apphost the build
        /// writes for the running OS.
        /// </summary>
        public static string ProcessName => OperatingSystem.IsWindows() ? KernelAssemblyName + ".exe" : KernelAssemblyName;

        /// <summary>
        /// Stops the kernel program, if it was ever started.
        /// </summary>
        public static void Shutdown()
        {
            lock (_kernelLock)
            {
                _kernelCaller?.Dispose();
                // Clearing the field lets GetKernelCaller start a new kernel, on newly chosen
                // ports, if a calculation runs after shutdown.
                _kernelCaller = null;
            }
        }

        #region Project calculations

        public Task Calculate(bool reload, IScageFile file, bool flag)
        {
            // Runs on the thread pool; the task completes once every request has returned, failed
            // ones included, because Run logs errors instead of throwing.
            return Task.Run(() => CalculateModule1(reload, file));
        }

        public Task CalculateModule2(bool reload, IScageFile file, bool flag = false)
        {
            return Task.Run(() =>
            {
                // Module 1 runs first in the same task, so the cage request goes out only after
                // every module 1 request has returned.
                CalculateModule1(reload, file);

                var project = file.ProjectCaseManager.CurrentCase.ScageProject;
                // Circular sections stop after module 1 here; their cage already goes to the
                // kernel inside the module 1 circular input.
                if (project.CalculationParameters.SectionType == WallSectionType.Rectangular)
                {
                    CalculateRectangularCage(file, project);
                }
            });
        }

        private void CalculateModule1(bool reload, IScageFile file)
        {
            var project = file.ProjectCaseManager.CurrentCase.ScageProject;
            var parameters = project.CalculationParameters;

            // The preliminary-design test must come before the plain circular branch, since a
            // circular section matches both; a section type matching neither branch runs nothing.
            if (parameters.SectionType == WallSectionType.Circular && parameters.ProjectType == ProjectType.PreliminaryDesign)
            {
                CalculateCircularPreliminaryDesign(file, project);
            }
            else if (parameters.SectionType == WallSectionType.Circular)
            {
                CalculateModule1Circular(reload, file, project);
            }
            else if (parameters.SectionType == WallSectionType.Rectangular)
            {
                CalculateModule1Rectangular(reload, file, project);
            }
        }

        private void CalculateModule1Rectangular(bool reload, IScageFile file, IScageProject project)
        {
            var phasageParameters = project.Phasage.PhasageParameters;
            foreach (var envelope in project.Phasage.Envelopes)
            {
                // One request per envelope, with that envelope's phases only;
                // RecalculateShiftedDiagrams asks for new shifted diagrams on a full reload or
                // when the envelope flagged changed curves.
                var input = new Module1RectangularInput
                {
                    PhasesItems = project.Phasage.GetPhasesForEnvelope(envelope).ToList(),
                    RectangularSection = project.CalculationParameters.RectangularSectionGeometry,
                    WallMaterial = project.WallMaterial,
                    UlsSituation = envelope.UlsSituation,
                    SlsSituation = envelope.SlsSituation,
                    SigmaSlsZones = envelope.SigmaSlsZones.ToList(),
                    MaxCalculationStep = phasageParameters.MaxCalculationStep,
                    OffsetLength = phasageParameters.Offset,
                    SteelPosition = GetSteelPosition(phasageParameters),
                    RecalculateShiftedDiagrams = reload || envelope.HasChangedShiftedCurves,
                    RecalculateSteelSections = true,
                };
                // Results are saved under the envelope's number, which keeps each envelope's
                // results apart in the result file.
                var service = new Module1CalculationService(GetSaveResultsParameters(file, envelope.Number), input, _ => { });
                Run(Module1RectangularService, service);
                // Once the kernel has answered, the envelope's shifted diagrams are up to date.
                if (service.Output != null)
                {
                    // A failed request leaves the flag set, so the next run recalculates that
                    // envelope's shifted diagrams.
                    envelope.HasChangedShiftedCurves = false;
                }
            }
        }

        private void CalculateRectangularCage(IScageFile file, IScageProject project)
        {
            var phasageParameters = project.Phasage.PhasageParameters;
            // The cage is one request over all phases, not one per envelope; envelopes reach it
            // only through the SLS stress zones added below.
            var input = new Module2RectangularInput
            {
                PhasesItems = project.Phasage.Phases.ToList(),
                Cage = project.Cage,
                RectangularSection = project.CalculationParameters.RectangularSectionGeometry,
                WallMaterial = project.WallMaterial,
                MaxCalculationStep = phasageParameters.MaxCalculationStep,
                OffsetLength = phasageParameters.Offset,
                SteelPosition = GetSteelPosition(phasageParameters),
            };
            foreach (var envelope in project.Phasage.Envelopes)
            {
                // One tuple per envelope, pairing its number and ULS and SLS situations with its
                // stress zones.
                input.SigmaSlsZones.Add(new Tuple<int, EnumUlsSituation, EnumSlsSituation, List<ISigmaSlsZone>>(
                    envelope.Number, envelope.UlsSituation, envelope.SlsSituation, envelope.SigmaSlsZones.ToList()));
            }
            // No envelope number is given, so the cage results form a single set for the current
            // case.
            Run(Module2RectangularService, new Module2CalculationService(GetSaveResultsParameters(file, null), input, _ => { }));
        }

        private void CalculateModule1Circular(bool reload, IScageFile file, IScageProject project)
        {
            var phasageParameters = project.Phasage.PhasageParameters;
            // The result reader decodes the cage part only when the cage is valid, so the kernel is
            // asked for it on the same test.
            var doReinforcedConcreteCalculation = new ValidatableCircularCage(project.CircularCage, project, file.ProjectInfos).Validate();
            // The cage was validated once, before the loop, and that one answer goes into every
            // envelope's input.
            foreach (var envelope in project.Phasage.Envelopes)
            {
                var input = new Module1CircularInput
                {
                    PhasesItems = project.Phasage.GetPhasesForEnvelope(envelope).ToList(),
                    CircularSection = project.CalculationParameters.CircularSectionGeometry,
                    WallMaterial = project.WallMaterial,
                    CircularCage = project.CircularCage,
                    PersonnalizedLevels = project.CircularCage.PersonnalizedLevels.ToList(),
                    UlsSituation = envelope.UlsSituation,
                    SlsSituation = envelope.SlsSituation,
                    SigmaSlsZones = envelope.SigmaSlsZones.ToList(),
                    MaxCalculationStep = phasageParameters.MaxCalculationStep,
                    OffsetLength = phasageParameters.Offset,
                    RecalculateShiftedDiagrams = reload || envelope.HasChangedShiftedCurves,
                    DoReinforcedConcreteCalculation = doReinforcedConcreteCalculation,
                };
                var service = new Module1CircularCalculationService(GetSaveResultsParameters(file, envelope.Number), input, _ => { });
                Run(Module1CircularService, service);
                if (service.Output != null)
                {
                    // As for rectangular sections, a failed request keeps the flag, so the shifted
                    // diagrams are redone on the next run.
                    envelope.HasChangedShiftedCurves = false;
                }
            }
        }

        private void CalculateCircularPreliminaryDesign(IScageFile file, IScageProject project)
        {
            var preliminaryDesign = project.CircularPreliminaryDesign;
            // Takes only the material and the preliminary-design items and parameters; no phasage
            // or envelope is used.
            var pileInput = new Module1CircularPreliminaryDesignInput
            {
                WallMaterial = project.WallMaterial,
                CircularTorsorItems = preliminaryDesign.CircularTorsorPreliminaryDesignItems,
                ResearchParameters = preliminaryDesign.CircularPreliminaryDesignResearchParameters,
            };
            var pileService = new CircularPreliminaryDesignCalculationService(GetSaveResultsParameters(file, null), pileInput, _ => { });
            Run(CircularPreliminaryDesignService, pileService);
            // Stored results are no longer stale, so the result tabs show them.
            if (pileService.Output != null)
            {
                preliminaryDesign.PilePreliminaryDesignHasChanged = false;
            }

            // The interaction diagram is requested even when the pile request failed; each change
            // flag is cleared only on its own request's output.
            var diagramInput = new Module1CircularInteractionDiagramInput
            {
                WallMaterial = project.WallMaterial,
                ResearchParameters = preliminaryDesign.InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters,
            };
            var diagramService = new CircularInteractionDiagramCalculationService(GetSaveResultsParameters(file, null), diagramInput, _ => { });
            Run(CircularInteractionDiagramService, diagramService);
            if (diagramService.Output != null)
            {
                preliminaryDesign.CircularPreliminaryDesignInteractionDiagramHasChanged = false;
            }
        }

        private static ISteelPositions GetSteelPosition(IPhasageParameters phasageParameters)
        {
            // Copies the phasage's Dbottom and Dtop into the steel positions that both rectangular
            // modules receive.
            return new SteelPositions { Dbottom = phasageParameters.Dbottom, Dtop = phasageParameters.Dtop };
        }

        private static SaveResultsParameters GetSaveResultsParameters(IScageFile file, int? envelopeNumber)
        {
            // Results go to the file that ResultFilePathResolver derives from the project file
            // path, tagged with the current case id and, when one is given, the envelope number.
            var filePath = file.ProjectInfos.ProjectFilePath;
            return new SaveResultsParameters
            {
                FilePath = filePath,
                ResultFilePath = ResultFilePathResolver.GetResultFilePath(filePath),
                CaseId = file.ProjectCaseManager.CurrentCase.Id,
                EnvelopeNumber = envelopeNumber,
            };
        }

        #endregion

        #region Section calculations

        public List<ISectionResults> CalculateDesignLines(SaveResultsParameters saveResultsParameters, IRectangularDesignCalculationInput input)
        {
            // Returns null when the kernel request failed, so callers must test the list before
            // they use it.
            var caller = new DesignCalculationCaller(saveResultsParameters, input, _ => { });
            Run(RectangularDesignService, caller);
            return caller.Output;
        }

        public List<ISectionResults> CalculateTSectionDesignLines(SaveResultsParameters saveResultsParameters, ITSectionDesignCalculationInput input)
        {
            var caller = new TSectionDesignCalculationCaller(saveResultsParameters, input, _ => { });
            Run(TSectionDesignService, caller);
            return caller.Output;
        }

        public List<ICircularLoadSectionResult> CalculateCircularLineDesign(SaveResultsParameters saveResultsParameters, ICircularDesignCalculationInput input)
        {
            var caller = new CircularDesignCalculationCaller(saveResultsParameters, input, _ => { });
            Run(CircularDesignService, caller);
            return caller.Output;
        }

        #endregion

        #region Kernel

        /// <summary>
        /// Runs one request on the kernel. Errors are logged; the caller's Output then stays null.
        /// </summary>
        private static void Run(int serviceNumber, IKernelCallerService service)
        {
            var logger = ServiceLocator.Current.GetInstance<ILoggerService>();
            try
            {
                // A missing kernel file makes GetKernelCaller throw here; the exception is logged
                // like a kernel error, and because the field stays null the next request searches
                // again.
                GetKernelCaller().StartCalculation(serviceNumber, service);
            }
            catch (Exception e)
            {
                logger.Error($"Kernel service {serviceNumber} failed: {e}");
            }
        }

        private static KernelCaller GetKernelCaller()
        {
            lock (_kernelLock)
            {
                // The first request pays for locating the kernel and reserving ports; later
                // requests reuse the same caller.
                if (_kernelCaller == null)
                {
                    var kernelPath = FindKernelPath();
                    if (kernelPath == null)
                    {
                        throw new FileNotFoundException("Kernel program not found", ProcessName);
                    }
                    _kernelCaller = new KernelCaller(kernelPath, GetFreePorts(ServiceCount));
                }
                return _kernelCaller;
            }
        }

        /// <summary>
        /// Asks the OS for free local ports; all listeners stay open until every port is known, so
        /// the ports are distinct.
        /// </summary>
        private static List<int> GetFreePorts(int count)
        {
            var listeners = new List<TcpListener>();
            try
            {
                for (var i = 0; i < count; i++)
                {
                    // Port 0 makes the OS assign a free loopback port.
                    var listener = new TcpListener(IPAddress.Loopback, 0);
                    listener.Start();
                    listeners.Add(listener);
                }
                // Ports are read while every listener is still open; the list order gives service
                // i its port.
                return listeners.Select(l => ((IPEndPoint)l.LocalEndpoint).Port).ToList();
            }
            finally
            {
                // The listeners are stopped even if a Start throws, which releases the ports for
                // the kernel to bind.
                listeners.ForEach(l => l.Stop());
            }
        }

        /// <summary>
        /// The kernel's launcher, else its assembly (started through the dotnet host), looked for
        /// in the program folder, then the kernel project's build output
        /// (008_KernelScage/bin/&lt;configuration&gt;/&lt;framework&gt;) in a folder above the program,
        /// preferring the program's own configuration and framework.
        /// </summary>
        private static string FindKernelPath()
        {
            // The launcher is looked for first; the .dll search runs only when no launcher is
            // found in any of the places searched.
            return FindKernelFile(ProcessName) ?? FindKernelFile(KernelAssemblyName + ".dll");
        }

        private static string FindKernelFile(string fileName)
        {
            var baseDirectory = AppContext.BaseDirectory;
            var inProgramFolder = Path.Combine(baseDirectory, fileName);
            // A kernel placed beside the program is used before any build output.
            if (File.Exists(inProgramFolder))
            {
                return inProgramFolder;
            }

            // Path segments of the program folder, used below to rank the candidates.
            var baseParts = baseDirectory.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // Walks up from the program folder; the nearest ancestor that holds the kernel bin
            // folder decides the result, which is null if that folder has no matching file.
            for (var dir = new DirectoryInfo(baseDirectory); dir != null; dir = dir.Parent)
            {
                var kernelBin = Path.Combine(dir.FullName, "008_KernelScage", "bin");
                if (!Directory.Exists(kernelBin))
                {
                    continue;
                }
                // Candidates that share more path segments with the program folder come first: for
                // a program under bin/Debug, a kernel under bin/Debug outranks one under
                // bin/Release, and ties go to the most recently written file.
                return Directory.GetFiles(kernelBin, fileName, SearchOption.AllDirectories)
                    .OrderByDescending(p => p.Split(Path.DirectorySeparatorChar).Count(part => baseParts.Contains(part)))
                    .ThenByDescending(File.GetLastWriteTimeUtc)
                    .FirstOrDefault();
            }
            // No ancestor folder holds the kernel build folder.
            return null;
        }

        #endregion
    }
}
