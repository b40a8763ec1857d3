/*
 * Runs an unattended scientific check over every *.scg project found under a folder: each project
 * is opened through the main view model and calculated, then either sealed into a twin .scgref
 * referential or compared with an existing one. Both public entry points call ProcessFolderAsync,
 * passing a per-project action and a report writer. A RunContext shared by all steps carries the
 * view model, the referential service, the log, the reports directory, the start time and the
 * progress counters. Projects run one at a time, and each is awaited before the next is opened in
 * the same MainViewModel. Each outcome becomes a ProjectReport whose Status string drives the XML
 * report and the closing anomaly summary in the log.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Validation;
using CommonServiceLocator;
using Providers.Calculation;
using Providers.Files.Results;
using Providers.Files.Validation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Threading.Tasks;
using System.Linq;
using SydeNo.InterProcessCommunication.UserInterface;
using ViewModels.Helpers;
using ViewModels.ViewModel;

namespace Scage.Validation
{
    /// <summary>
    /// Point d'entrée non-interactif pour la validation scientifique certifiante.
    ///
    /// Workflow par projet : extraire les résultats actuels (en mémoire via ExtractCurrent),
    /// les comparer au référentiel scellé situé à côté du projet, écrire un fichier
    /// <projet>.current.scgref avec les valeurs actuelles dans le dossier reports/,
    /// puis loguer le résultat.
    /// </summary>
    internal static class ScientificValidationHelper
    {
        /// <summary>
        /// Lance la validation scientifique sur un dossier.
        /// Pour chaque .scg : ouvre le projet, lance le calcul, extrait les résultats actuels,
        /// les compare au .scgref, écrit un .current.scgref avec les valeurs actuelles,
        /// et logue le résultat.
        /// </summary>
        public static async Task StartValidationAsync(string folderName, MainWindow mainWindow, bool verbose)
        {
            // Validation names its log and XML with the "report" prefix and writes the
            // certification format, which also includes per-case grouping and the kernel hash.
            await ProcessFolderAsync(
                folderName,
                mainWindow,
                operationName: "validation",
                projectAction: ValidateOneProjectAsync,
                reportPrefix: "report",
                writeReport: WriteCertificationReport,
                verbose: verbose);
        }

        /// <summary>
        /// Lance le scellement scientifique sur un dossier.
        /// Pour chaque .scg : ouvre le projet, lance le calcul, extrait les résultats,
        /// et écrit un .scgref jumeau.
        /// </summary>
        public static async Task StartSealingAsync(string folderName, MainWindow mainWindow, bool verbose)
        {
            // Sealing reuses the same folder loop with the "sealing" prefix and writes the flat
            // summary report instead of the certification one.
            await ProcessFolderAsync(
                folderName,
                mainWindow,
                operationName: "scellement",
                projectAction: SealOneProjectAsync,
                reportPrefix: "sealing",
                writeReport: WriteSummaryReport,
                verbose: verbose);
        }

        /// <summary>
        /// Steps run in a fixed order: check the folder, create reports/, open the log file,
        /// resolve the view model and the service, list the projects, run each one, then write the
        /// report and finally the anomaly summary. The writeReport delegate receives the prefix and
        /// the stamp so its XML shares a base name with the log file.
        /// </summary>
        private static async Task ProcessFolderAsync(
            string folderName,
            MainWindow mainWindow,
            string operationName,
            Func<RunContext, string, Task<ProjectReport>> projectAction,
            string reportPrefix,
            Action<RunContext, IReadOnlyList<ProjectReport>, string, string> writeReport,
            bool verbose)
        {
            // Captured once so the file stamp, the RunContext start date and the report start time
            // all refer to the same instant.
            DateTime startTime = DateTime.Now;
            using ValidationLog log = new(verbose);

            // This error is written before OpenFile is called, so nothing is created on disk for a
            // missing folder.
            if (!Directory.Exists(folderName))
            {
                log.Write($"ERROR: Dossier introuvable : {folderName}");
                return;
            }

            // Le dossier reports/ centralise les artefacts de l'exécution (log, rapports, .current.scgref).
            string reportsDirectory = Directory.CreateDirectory(Path.Combine(folderName, "reports")).FullName;
            // The stamp has one-second resolution, so the log and the XML of one run share the
            // name form <prefix>_<yyyyMMddHHmmss>.
            string stamp = startTime.ToString("yyyyMMddHHmmss");
            // The log file is opened only after reports/ exists. Every later message, including
            // the MainViewModel error below, goes to this file.
            log.OpenFile(Path.Combine(reportsDirectory, $"{reportPrefix}_{stamp}.log"));

            log.Write($"=== Start scientific {operationName} on {folderName} ===");

            // The "as" cast yields null when the window's DataContext is some other type, and the
            // run stops with only the log file written.
            MainViewModel? mainViewModel = mainWindow.DataContext as MainViewModel;
            if (mainViewModel is null)
            {
                log.Write("ERROR: MainViewModel introuvable.");
                return;
            }

            // Resolved once and shared through the context by every project in the run.
            IScientificReferentialService service = ServiceLocator.Current.GetInstance<IScientificReferentialService>();
            List<ProjectReport> projectReports = new();

            string[] projectFiles = Directory
                .GetFiles(folderName, "*.scg", SearchOption.AllDirectories)
                .Where(f => string.Equals(Path.GetExtension(f), ".scg", StringComparison.OrdinalIgnoreCase))
                .ToArray();

            log.Write($"{projectFiles.Length} projet(s) .scg trouvé(s) (récursif).");

            // CurrentIndex is the only member changed after this point. It is updated before each
            // project so the actions can log their progress.
            RunContext context = new()
            {
                FolderName = folderName,
                MainViewModel = mainViewModel,
                Service = service,
                Log = log,
                ReportsDirectory = reportsDirectory,
                StartDate = startTime,
                TotalProjects = projectFiles.Length,
            };

            for (int i = 0; i < projectFiles.Length; i++)
            {
                string projectFile = projectFiles[i];
                // One-based for display; the third of ten projects logs as "[3/10]".
                context.CurrentIndex = i + 1;
                log.Write($"[{context.CurrentIndex}/{context.TotalProjects}] {Path.GetFileName(projectFile)} — Traitement");

                Stopwatch swProject = Stopwatch.StartNew();
                // Both actions passed to this method catch failures inside their try blocks and
                // return an "Error" report, so one broken project does not stop the rest of the
                // folder.
                ProjectReport projectReport = await projectAction(context, projectFile);
                swProject.Stop();

                log.Write($"[{context.CurrentIndex}/{context.TotalProjects}] {Path.GetFileName(projectFile)} — {projectReport.Status} en {swProject.Elapsed.TotalSeconds:F1}s");
                projectReports.Add(projectReport);
            }

            // Runs after every project is done, because both report formats need the full list and
            // the total run time.
            writeReport(context, projectReports, reportPrefix, stamp);
            WriteAnomalySummary(log, projectReports);

            log.Write($"=== Fin {operationName} : {projectReports.Count} projet(s) traité(s) ===");
        }

        /// <summary>
        /// Works on the user's project file directly, unlike validation, which uses a temporary
        /// copy. SealReferential's result is counted, and the referential path is then asked for
        /// separately so that an empty seal can be deleted.
        /// </summary>
        private static async Task<ProjectReport> SealOneProjectAsync(RunContext ctx, string projectFile)
        {
            try
            {
                IScageFile scageFile = await OpenAndCalculateAsync(projectFile, ctx.MainViewModel);
                // CountValues returns 0 for a null referential, so a null result and an empty
                // result follow the same rejection path.
                int valueCount = CountValues(ctx.Service.SealReferential(scageFile, "Solnerex"));
                string refPath = ctx.Service.GetReferentialPath(scageFile);

                if (valueCount == 0)
                {
                    // Un .scgref vide ne doit pas servir de scellement : on supprime le fichier
                    // et on fait échouer le scellement du projet.
                    if (File.Exists(refPath))
                        File.Delete(refPath);

                    ctx.Log.Write("  pas de résultat extractible — pas de .scgref");
                    // Caught by the catch below. The project is therefore reported as "Error" with
                    // this message, not as a skipped project.
                    throw new InvalidOperationException($"Aucun résultat extractible pour le scellement du projet {projectFile}.");
                }

                ctx.Log.Write($"  scellement : {valueCount} valeur(s) extraite(s) → {Path.GetFileName(refPath)}");
                // No comparison report is attached, so the report writers have no per-value detail
                // for sealed projects.
                return new ProjectReport(projectFile, "Sealed", null, null);
            }
            catch (Exception ex)
            {
                ctx.Log.Write($"  Erreur scellement {Path.GetFileName(projectFile)}: {ex.Message}");
                return new ProjectReport(projectFile, "Error", null, ex.Message);
            }
        }

        /// <summary>
        /// Needs a sealed referential next to the project. It calculates a temporary copy, extracts
        /// the current values, saves them for audit, compares them with the referential and maps
        /// the outcome to Ok, Drift or Error. The copy's folder is removed in every case once the
        /// copy has been created.
        /// </summary>
        private static async Task<ProjectReport> ValidateOneProjectAsync(RunContext ctx, string projectFile)
        {
            // The referential is expected beside the project with the same base name: dir/x.scg
            // expects dir/x.scgref.
            string refFile = Path.ChangeExtension(projectFile, ".scgref");
            if (!File.Exists(refFile))
            {
                ctx.Log.Write($"  pas de référentiel scellé (attendu : {Path.GetFileName(refFile)})");
                // Not an exception: the status counts as skipped in the summary report, maps to
                // NOK in the certification report and is listed in the anomaly summary.
                return new ProjectReport(projectFile, "NoReferential", null, null);
            }

            // Declared outside the try so that the finally block can see it. It stays null if the
            // copy was never made.
            string? workingCopy = null;
            try
            {
                // On travaille sur une copie temporaire : on ne modifie jamais le .scg de l'utilisateur.
                workingCopy = CreateValidationCopy(projectFile);
                ctx.Log.Write($"  copie temporaire : {Path.GetFileName(workingCopy)}");

                // The copy is what gets opened, so any path that the calculation derives from the
                // project file points inside the temporary folder.
                IScageFile scageFile = await OpenAndCalculateAsync(workingCopy, ctx.MainViewModel);

                ScientificReferential reference = ctx.Service.LoadReferential(refFile);
                // The original project path is passed here, not the copy's, while the values come
                // from the calculated copy.
                ScientificReferential current = ctx.Service.ExtractCurrent(scageFile, projectFile);

                // Audit : on écrit les valeurs actuelles dans reports/<basic>.current.scgref pour
                // pouvoir diagnostiquer a posteriori.
                string currentRefFile = GetCurrentReferentialPath(ctx.ReportsDirectory, projectFile);
                // Written before comparing, so the audit file exists even when the comparison
                // throws. A project at sub/x.scg gives reports/x.current.scgref.
                ctx.Service.WriteReferential(current, currentRefFile);
                ctx.Log.Write($"  current scellé pour audit : {Path.GetFileName(currentRefFile)}");

                ReferentialComparisonReport report = new ReferentialComparer().Compare(reference, current);
                // Set to the user's path so the reports name the real project rather than the
                // temporary copy.
                report.ProjectPath = projectFile;

                LogDiffsVerbose(ctx.Log, report);

                // Counts every status other than Ok, which covers drift as well as missing and new
                // values.
                int nbProject = report.Diffs.Count(d => d.Status != EnumReferentialValueStatus.Ok);
                ctx.Log.Write($"  comparaison : {report.Diffs.Count} valeur(s), {nbProject} écart(s)");

                // Any result that is not fully OK is labelled "Drift", even when the only
                // differences are missing or new values.
                return new ProjectReport(projectFile, report.AllOk ? "Ok" : "Drift", report, null);
            }
            catch (Exception ex)
            {
                ctx.Log.Write($"  Erreur validation {Path.GetFileName(projectFile)}: {ex.Message}");
                return new ProjectReport(projectFile, "Error", null, ex.Message);
            }
            finally
            {
                // Runs after success and after a caught error alike.
                if (workingCopy is not null)
                    TryCleanupCopy(workingCopy);
            }
        }

        /// <summary>
        /// Each call gets its own folder under the temp path, named by a GUID, so copies of
        /// projects with the same file name never collide.
        /// </summary>
        private static string CreateValidationCopy(string projectFile)
        {
            string dir = Path.Combine(Path.GetTempPath(), "scage_validation", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);

            string? copyScg = Path.Combine(dir, Path.GetFileName(projectFile));
            File.Copy(projectFile, copyScg, overwrite: true);

            // A sibling .scr file with the same base name is copied when present, so the copy
            // keeps it beside itself under the copy's name.
            string scrFile = Path.ChangeExtension(projectFile, ".scr");
            if (File.Exists(scrFile))
                File.Copy(scrFile, Path.ChangeExtension(copyScg, ".scr"), overwrite: true);

            return copyScg;
        }

        /// <summary>
        /// Deletes the whole GUID folder, including anything the calculation wrote next to the
        /// copy, rather than only the copied file.
        /// </summary>
        private static void TryCleanupCopy(string workingCopy)
        {
            try
            {
                // Any deletion failure, such as a file still locked, is swallowed so that cleanup
                // cannot turn a finished result into an error.
                string? dir = Path.GetDirectoryName(workingCopy);
                if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                    Directory.Delete(dir, recursive: true);
            }
            catch
            {
                // Best-effort cleanup : le répertoire est dans %TEMP%.
            }
        }

        /// <summary>Chemin du .current.scgref dans le dossier reports/ du run.</summary>
        private static string GetCurrentReferentialPath(string reportsDirectory, string projectFile)
        {
            // sub/x.scg gives x, then reports/x.current.scgref.
            string basicName = Path.GetFileNameWithoutExtension(projectFile);
            return Path.Combine(reportsDirectory, basicName + ".current.scgref");
        }

        /// <summary>
        /// Writes one line per compared value, OK ones included, whereas the anomaly summary lists
        /// only non-OK values.
        /// </summary>
        private static void LogDiffsVerbose(ValidationLog log, ReferentialComparisonReport report)
        {
            foreach (ValueDiff diff in report.Diffs)
            {
                string refValue = FormatValue(diff.ReferenceValue, diff.Unit);
                string curValue = FormatValue(diff.CurrentValue, diff.Unit);
                string statusTag = diff.Status.ToString();

                // The status is left-aligned in seven characters, so tags line up in the log: "[Ok
                // ]".
                string line = $"  [{statusTag,-7}] {diff.Path} | réf={refValue} | calc={curValue}";
                if (diff.RelativeError is not null)
                    line += $" | relErr={(diff.RelativeError.Value * 100):F4}%";

                log.Write(line);
            }
        }

        /// <summary>
        /// Shared by the log lines and the certification XML, so both show identical text for a
        /// value.
        /// </summary>
        private static string FormatValue(double? value, string unit)
        {
            // A missing value, for instance on the reference side of a new value, is shown as an
            // em dash.
            if (value is null) return "—";
            string unitSuffix = string.IsNullOrEmpty(unit) ? string.Empty : $" {unit}";
            // Uses six significant digits in invariant culture: 12345.678 with unit "kN" gives
            // "12345.7 kN", and a null or empty unit adds no suffix.
            return value.Value.ToString("G6", CultureInfo.InvariantCulture) + unitSuffix;
        }

        /// <summary>
        /// Adds up the values of every section in each case's phases and in each envelope's phases.
        /// It is used only to reject an empty seal.
        /// </summary>
        private static int CountValues(ScientificReferential? referential)
        {
            if (referential is null)
                return 0;

            int count = 0;
            foreach (ReferentialCase cas in referential.Cases)
            {
                foreach (ReferentialPhase phase in cas.Phases)
                    foreach (ReferentialSection section in phase.Sections)
                        count += section.Values.Count;

                foreach (ReferentialEnvelope env in cas.Envelopes)
                    foreach (ReferentialPhase phase in env.Phases)
                        foreach (ReferentialSection section in phase.Sections)
                            count += section.Values.Count;
            }

            return count;
        }

        /// <summary>
        /// Opens the project silently, checks that a current case with a project was loaded, runs
        /// the main calculation, then the reinforcement design, then loads the results. Extraction
        /// depends on this order.
        /// </summary>
        private static async Task<IScageFile> OpenAndCalculateAsync(string projectFile, MainViewModel mainViewModel)
        {
            mainViewModel.OpenProjectSilently(projectFile);
            IScageFile? scageFile = mainViewModel.CurrentFile;

            if (scageFile is null)
                throw new InvalidOperationException($"Impossible d'ouvrir le projet {projectFile} (CurrentFile est null).");

            IScageProject? project = scageFile.ProjectCaseManager?.CurrentCase?.ScageProject;
            if (project is null)
                throw new InvalidOperationException($"Projet {projectFile} non chargé (CurrentCase ou ScageProject invalide).");

            // The calculation provider is resolved on each call, unlike the referential service,
            // which comes from the context.
            IScageCalculationProvider calculationProvider = ServiceLocator.Current.GetInstance<IScageCalculationProvider>();

            // Projects with phases go through CalculateModule2; the others go through Calculate,
            // and the two calls pass different boolean arguments.
            if (project.HasPhases)
            {
                // ConfigureAwait(false) means the rest of this method may continue off the
                // original synchronization context, including the design calculations and the
                // results loading below.
                await calculationProvider.CalculateModule2(true, scageFile, false).ConfigureAwait(false);
            }
            else
            {
                await calculationProvider.Calculate(true, scageFile, true).ConfigureAwait(false);
            }

            // Le calcul de ferraillage n'est pas couvert par calculationProvider.Calculate(...),
            // mais son résultat est requis dans le référentiel scientifique : on le lance explicitement ici.
            RunCalculatorComputations(scageFile, calculationProvider);

            // Chargement des résultats du projet pour qu'ils soient disponibles à l'extraction.
            ResultsLoaderHelper.LoadProjectResults(scageFile);

            return scageFile;
        }

        /// <summary>
        /// Does nothing when there is no calculator or no calculation parameters. Section types not
        /// listed in the switch are skipped without error.
        /// </summary>
        private static void RunCalculatorComputations(IScageFile scageFile, IScageCalculationProvider provider)
        {
            IReinforcedConcreteCalculator? calculator = scageFile.ReinforcedConcreteCalculator;
            if (calculator?.CalculationParameters is null)
                return;

            // The save target is derived from the opened file's path, which during validation is
            // the temporary copy, together with the current case's id.
            SaveResultsParameters saveParams = new()
            {
                FilePath = scageFile.ProjectInfos.ProjectFilePath,
                ResultFilePath = ResultFilePathResolver.GetResultFilePath(scageFile.ProjectInfos.ProjectFilePath),
                CaseId = scageFile.ProjectCaseManager.CurrentCase.Id,
            };

            switch (calculator.CalculationParameters.SectionType)
            {
                // Rectangular sections: one call covers the whole design parameter list, with no
                // envelope, and only when the list is non-empty.
                case ScageBusinessLibrary.CalcParameters.WallSectionType.Rectangular:
                    if (calculator.DesignParameters?.Count > 0)
                    {
                        provider.CalculateDesignLines(
                            saveParams,
                            new ScageBusinessLibrary.KernelExchange.RectangularDesignCalculationInput
                            {
                                Envelope = null,
                                DesignParameters = calculator.DesignParameters,
                                Geometry = calculator.CalculationParameters.RectangularSectionGeometry,
                                WallMaterial = calculator.WallMaterial,
                                DefaultCalculation = false,
                            });
                    }
                    break;

                // T-sections: same pattern as rectangular, with the T geometry and no envelope
                // member.
                case ScageBusinessLibrary.CalcParameters.WallSectionType.TSection:
                    if (calculator.DesignParameters?.Count > 0)
                    {
                        provider.CalculateTSectionDesignLines(
                            saveParams,
                            new ScageBusinessLibrary.KernelExchange.TSectionDesignCalculationInput
                            {
                                DesignParameters = calculator.DesignParameters,
                                Geometry = calculator.CalculationParameters.TSectionGeometry,
                                WallMaterial = calculator.WallMaterial,
                                DefaultCalculation = false,
                            });
                    }
                    break;

                // Circular sections: one kernel call per circular design parameter instead of one
                // call for the whole list.
                case ScageBusinessLibrary.CalcParameters.WallSectionType.Circular:
                    if (calculator.CircularDesignParameters?.Count > 0)
                    {
                        foreach (ScageBusinessLibrary.Wall.ICircularDesignParameters designParameter in calculator.CircularDesignParameters)
                        {
                            provider.CalculateCircularLineDesign(
                                saveParams,
                                new ScageBusinessLibrary.KernelExchange.CircularDesignCalculationInput
                                {
                                    CircularDesignParameter = designParameter,
                                    Geometry = calculator.CalculationParameters.CircularSectionGeometry,
                                    WallMaterial = calculator.WallMaterial,
                                });
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes an empty .txt with the same stamp, then a compact XML certificate. The root
        /// carries global attributes, and below it come project, case and value elements. Projects
        /// without a comparison carry only their error, written as an XML comment.
        /// </summary>
        private static void WriteCertificationReport(RunContext ctx, IReadOnlyList<ProjectReport> projectReports, string reportPrefix, string stamp)
        {
            // ---------------------------------------------------------------
            // report.xml — certificat de validation scientifique
            // ---------------------------------------------------------------
            string xmlReportPath = Path.Combine(ctx.ReportsDirectory, $"{reportPrefix}_{stamp}.xml");

            string txtPlaceholderPath = Path.Combine(ctx.ReportsDirectory, $"{reportPrefix}_{stamp}.txt");
            File.WriteAllText(txtPlaceholderPath, string.Empty);

            // === Attributs globaux ===
            Version scageVersion = Assembly.GetExecutingAssembly().GetName().Version!;
            string softwareVersion = scageVersion.ToString();
            string softwareName = $"Scage v{scageVersion.Major.ToString(CultureInfo.InvariantCulture)}";
            // Trailing separators are trimmed and exactly one is appended, so "proj" and "proj\"
            // both become "proj\".
            string pathToValidate = ctx.FolderName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // DateTime.Now is local, so DateTimeOffset applies the local offset and the
            // milliseconds are true Unix time.
            long startTimeMs = new DateTimeOffset(ctx.StartDate).ToUnixTimeMilliseconds();
            long stopTimeMs = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();

            // caseCount adds the distinct case names of each project separately, so a case name
            // shared by two projects counts twice. anomalyCount counts non-OK values.
            int caseCount = 0;
            int anomalyCount = 0;
            foreach (ProjectReport pr in projectReports)
            {
                if (pr.Report is not null)
                {
                    caseCount += pr.Report.Diffs
                        .Select(d => ExtractCaseName(d.Path))
                        .Distinct()
                        .Count();
                    anomalyCount += pr.Report.Diffs.Count(d => d.Status != EnumReferentialValueStatus.Ok);
                }
            }

            // Unindented UTF-8 without a byte-order mark.
            XmlWriterSettings settings = new() { Indent = false, Encoding = new UTF8Encoding(false) };
            using (XmlWriter writer = XmlWriter.Create(xmlReportPath, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("report");
                writer.WriteAttributeString("softwareName", softwareName);
                writer.WriteAttributeString("softwareVersion", softwareVersion);
                // Empty when the kernel executable cannot be found or read.
                writer.WriteAttributeString("kernelHash", HashKernel());
                writer.WriteAttributeString("pathToValidate", pathToValidate);
                writer.WriteAttributeString("startTime", startTimeMs.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("stopTime", stopTimeMs.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("projectCount", projectReports.Count.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("caseCount", caseCount.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("anomalyCount", anomalyCount.ToString(CultureInfo.InvariantCulture));

                foreach (ProjectReport pr in projectReports)
                {
                    writer.WriteStartElement("project");
                    writer.WriteAttributeString("path", pr.ProjectPath);
                    // Only "Ok" maps to OK; Drift, Error and NoReferential all become NOK.
                    writer.WriteAttributeString("status", MapProjectStatus(pr.Status));

                    if (pr.Report != null)
                    {
                        // Values are grouped by the case name parsed from the diff path, with
                        // unparsable paths grouped under "(default)", and groups are sorted by the
                        // default string comparer.
                        IEnumerable<IGrouping<string, ValueDiff>> caseGroups = pr.Report.Diffs
                            .GroupBy(d => ExtractCaseName(d.Path))
                            .OrderBy(g => g.Key);

                        foreach (IGrouping<string, ValueDiff> caseGroup in caseGroups)
                        {
                            bool caseHasAnomaly = caseGroup.Any(d => d.Status != EnumReferentialValueStatus.Ok);

                            writer.WriteStartElement("case");
                            writer.WriteAttributeString("name", caseGroup.Key);
                            writer.WriteAttributeString("status", caseHasAnomaly ? "NOK" : "OK");

                            foreach (ValueDiff diff in caseGroup)
                            {
                                // With no relative error the text is "0%", the same as an exact
                                // match. The status attribute is what tells them apart.
                                string errorValue = diff.RelativeError is not null
                                    ? (diff.RelativeError.Value * 100.0).ToString("F4", CultureInfo.InvariantCulture) + "%"
                                    : "0%";

                                writer.WriteStartElement("value");
                                writer.WriteAttributeString("name", ExtractValueName(diff.Path));
                                writer.WriteAttributeString("reference", FormatValue(diff.ReferenceValue, diff.Unit));
                                writer.WriteAttributeString("current", FormatValue(diff.CurrentValue, diff.Unit));
                                writer.WriteAttributeString("error", errorValue);
                                writer.WriteAttributeString("status", diff.Status == EnumReferentialValueStatus.Ok ? "OK" : "NOK");
                                writer.WriteEndElement();
                            }

                            writer.WriteEndElement();
                        }
                    }
                    else if (pr.ErrorMessage != null)
                    {
                        // Error projects get their message as a comment. NoReferential projects
                        // have neither a report nor a message and leave an empty project element.
                        writer.WriteComment(pr.ErrorMessage);
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }

            ctx.Log.Write($"Rapport de certification : {xmlReportPath}");
            ctx.Log.Write($"  {projectReports.Count} projet(s), {caseCount} cas anormaux, {anomalyCount} valeur(s) non-OK");
        }

        /// <summary>
        /// "Case[A1] / Phase[2] / N" gives "A1". Paths that do not start with "Case[", or that have
        /// no closing bracket, fall back to "(default)".
        /// </summary>
        private static string ExtractCaseName(string diffPath)
        {
            if (!diffPath.StartsWith("Case["))
                return "(default)";

            int closeBracket = diffPath.IndexOf(']');
            if (closeBracket < 0)
                return "(default)";

            return diffPath.Substring("Case[".Length, closeBracket - "Case[".Length);
        }

        /// <summary>
        /// Cuts after the first "] / ": "Case[A1] / Phase[2] / N" gives "Phase[2] / N". A path
        /// without that separator is returned whole.
        /// </summary>
        private static string ExtractValueName(string diffPath)
        {
            int lastSep = diffPath.IndexOf("] / ", StringComparison.Ordinal);
            if (lastSep >= 0)
                return diffPath.Substring(lastSep + 4);

            return diffPath;
        }

        private static string MapProjectStatus(string status)
        {
            return status == "Ok" ? "OK" : "NOK";
        }

        /// <summary>
        /// Hashes, with SHA-256, the kernel executable named by
        /// ScageCalculationProvider.ProcessName in the directory of the executing assembly. The
        /// result is 64 lowercase hex characters, or empty on any failure.
        /// </summary>
        private static string HashKernel()
        {
            try
            {
                DirectoryInfo? scageDir = new FileInfo(Assembly.GetExecutingAssembly().Location).Directory;
                string? kernelPath = scageDir is null ? null : Path.Combine(scageDir.FullName, ScageCalculationProvider.ProcessName);

                if (string.IsNullOrEmpty(kernelPath) || !File.Exists(kernelPath))
                    return string.Empty;

                using SHA256 sha = SHA256.Create();
                using FileStream stream = File.OpenRead(kernelPath);
                byte[] hash = sha.ComputeHash(stream);
                StringBuilder sb = new(hash.Length * 2);
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Flat, indented report used for sealing. The seal action never attaches a comparison, so
        /// for sealing runs each Project element holds only Path, Status and any Error.
        /// </summary>
        private static void WriteSummaryReport(
            RunContext ctx,
            IReadOnlyList<ProjectReport> projectReports,
            string reportPrefix,
            string stamp)
        {
            string folderName = ctx.FolderName;
            DateTime startTime = ctx.StartDate;
            string reportPath = Path.Combine(ctx.ReportsDirectory, $"{reportPrefix}_{stamp}.xml");

            XmlWriterSettings settings = new()
            {
                Indent = true,
                IndentChars = "    ",
            };

            using (XmlWriter writer = XmlWriter.Create(reportPath, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ScientificValidationReport");
                writer.WriteAttributeString("Operation", reportPrefix);
                // The "o" format writes a round-trippable ISO 8601 timestamp that includes the
                // local offset.
                writer.WriteAttributeString("StartDate", startTime.ToString("o", CultureInfo.InvariantCulture));
                writer.WriteAttributeString("EndDate", DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Folder", folderName);
                writer.WriteAttributeString("ProjectCount", projectReports.Count.ToString(CultureInfo.InvariantCulture));
                // The three counts follow fixed status sets: Ok and Sealed count as OK,
                // NoResultsToSeal and NoReferential as skipped, Error and Drift as errors.
                writer.WriteAttributeString("OkCount", projectReports.Count(p => p.Status == "Ok" || p.Status == "Sealed").ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("SkippedCount", projectReports.Count(p => p.Status == "NoResultsToSeal" || p.Status == "NoReferential").ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("ErrorCount", projectReports.Count(p => p.Status == "Error" || p.Status == "Drift").ToString(CultureInfo.InvariantCulture));

                foreach (ProjectReport pr in projectReports)
                {
                    writer.WriteStartElement("Project");
                    writer.WriteAttributeString("Path", pr.ProjectPath);
                    writer.WriteAttributeString("Status", pr.Status);

                    if (pr.ErrorMessage is not null)
                        writer.WriteAttributeString("Error", pr.ErrorMessage);

                    if (pr.Report is not null)
                    {
                        writer.WriteAttributeString("ProjectUnchanged", pr.Report.ProjectUnchanged.ToString(CultureInfo.InvariantCulture));
                        // Only non-OK values are written, and each numeric attribute is omitted
                        // when its value is null.
                        foreach (ValueDiff diff in pr.Report.Diffs.Where(d => d.Status != EnumReferentialValueStatus.Ok))
                        {
                            writer.WriteStartElement("Diff");
                            writer.WriteAttributeString("Path", diff.Path);
                            writer.WriteAttributeString("Status", diff.Status.ToString());
                            writer.WriteAttributeString("Unit", diff.Unit ?? string.Empty);

                            WriteOptionalDouble(writer, "Reference", diff.ReferenceValue);
                            WriteOptionalDouble(writer, "Current", diff.CurrentValue);
                            WriteOptionalDouble(writer, "AbsoluteError", diff.AbsoluteError);
                            WriteOptionalDouble(writer, "RelativeError", diff.RelativeError);

                            writer.WriteEndElement();
                        }
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }

            ctx.Log.Write($"Rapport de validation scientifique : {reportPath}");
        }

        /// <summary>
        /// Affiche dans le <paramref name="log"/> un récapitulatif court listant les projets
        /// non-OK avec le détail des valeurs en écart. Permet d'identifier en un coup d'œil
        /// les erreurs rencontrées à la fin du run, sans avoir à scroller le log complet.
        /// </summary>
        private static void WriteAnomalySummary(ValidationLog log, IReadOnlyList<ProjectReport> projectReports)
        {
            List<ProjectReport> anomalies = projectReports
                .Where(p => p.Status != "Ok"
                         && p.Status != "Sealed"
                         && p.Status != "NoResultsToSeal")
                .ToList();

            string separator = new('-', 60);
            log.Write(separator);
            WriteCumulativeDiffSummary(log, projectReports);

            if (anomalies.Count == 0)
            {
                log.Write($"RÉSUMÉ : aucune anomalie — {projectReports.Count} projet(s) OK");
                log.Write(separator);
                return;
            }

            log.Write($"RÉSUMÉ : {anomalies.Count} anomalie(s) sur {projectReports.Count} projet(s)");
            log.Write(separator);

            foreach (ProjectReport pr in anomalies)
            {
                log.Write($"  [{pr.Status}]  {pr.ProjectPath}");

                if (pr.ErrorMessage is not null)
                    log.Write($"    Erreur : {pr.ErrorMessage}");

                if (pr.Report is not null)
                {
                    // Uses the same line layout as LogDiffsVerbose, indented one level deeper and
                    // limited to non-OK values.
                    foreach (ValueDiff diff in pr.Report.Diffs.Where(d => d.Status != EnumReferentialValueStatus.Ok))
                    {
                        string refValue = FormatValue(diff.ReferenceValue, diff.Unit);
                        string curValue = FormatValue(diff.CurrentValue, diff.Unit);

                        string line = $"    [{diff.Status,-7}] {diff.Path} | réf={refValue} | calc={curValue}";
                        if (diff.RelativeError is not null)
                            line += $" | relErr={(diff.RelativeError.Value * 100):F4}%";

                        log.Write(line);
                    }
                }
            }

            log.Write(separator);
        }

        /// <summary>
        /// Écrit une phrase synthétique sur l'état global des écarts du run :
        /// • aucun projet comparé : rien n'est écrit ;
        /// • aucun écart : 0 sur N valeurs comparées ;
        /// • sinon : total des écarts (drift, manquantes, nouvelles) sur N valeurs comparées.
        /// </summary>
        private static void WriteCumulativeDiffSummary(ValidationLog log, IReadOnlyList<ProjectReport> projectReports)
        {
            List<ReferentialComparisonReport> comparedReports = projectReports
                .Where(p => p.Report is not null)
                .Select(p => p.Report!)
                .ToList();

            if (comparedReports.Count == 0)
                return;

            int total = comparedReports.Sum(r => r.Diffs.Count);
            int driftCount = comparedReports.Sum(r => r.Diffs.Count(d => d.Status == EnumReferentialValueStatus.Drift));
            int missingCount = comparedReports.Sum(r => r.Diffs.Count(d => d.Status == EnumReferentialValueStatus.Missing));
            int newCount = comparedReports.Sum(r => r.Diffs.Count(d => d.Status == EnumReferentialValueStatus.New));

            // Only the Drift, Missing and New statuses enter the total; any other non-OK status
            // would not be counted here.
            int issueCount = driftCount + missingCount + newCount;

            if (issueCount == 0)
            {
                log.Write($"ÉCARTS CUMULÉS : 0 sur {total} valeur(s) comparée(s) — aucune différence");
                return;
            }

            log.Write($"ÉCARTS CUMULÉS : {issueCount} sur {total} valeur(s) comparée(s) " +
                      $"({driftCount} drift, {missingCount} manquante(s), {newCount} nouvelle(s))");
        }

        /// <summary>
        /// A null value leaves the attribute out entirely rather than writing an empty one. The "R"
        /// format in invariant culture writes a string that parses back to the same double, such as
        /// "0.1".
        /// </summary>
        private static void WriteOptionalDouble(XmlWriter writer, string name, double? value)
        {
            if (value is null)
                return;

            writer.WriteAttributeString(name, value.Value.ToString("R", CultureInfo.InvariantCulture));
        }
    }
}
