/*
 * Loads a finished calculation from a zipped result archive into a Project. It first compares the
 * archive's stamp with the project's last calculation, then reads the SLS entries (ok011, ok013,
 * ok015), the ULS entries when ULS checks are enabled, and the file.info iteration counts, and
 * finally post-processes the loaded rows. Each entry can be binary or text. ChargeResultatsok011
 * picks the format from the ok011 header and stores it in _estBinaire, which later readers
 * consult, so ok011 must be read first. The ordered phase lists for wall 1 and, in double-wall
 * projects, wall 2 are built once per load and shared by every reader. The main steps are chained
 * through a boolean, so a step runs only while every earlier chained step returned true.
 */
using QuaviFen;
using QuaviFen.Actions;
using QuaviFen.DonneesInitiales;
using QuaviFen.ExtensionMethods;
using QuaviFen.Resultats;
using QuaviFen.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SydeNo.Compression;

namespace KreaV6Provider.Krea
{
    /// <summary>
    /// Implements IResultDecoder. Per-load state lives in instance fields that
    /// ChargeResultatsProjet overwrites at the start of each call, so the private readers are only
    /// meaningful when called from inside that method.
    /// </summary>
    public class K0Decoder : IResultDecoder
    {
        /// <summary>
        /// Project being filled; assigned first thing in ChargeResultatsProjet and read by every
        /// reader and post-processing step.
        /// </summary>
        private Project _project;
        /// <summary>
        /// Set only by ChargeResultatsok011, which resets it to false and raises it when the header
        /// probe succeeds. The ok013, ok015, ok021, ok023, ok025, ULS synthesis, ULS and KRZ
        /// readers branch on it to choose binary or text parsing.
        /// </summary>
        private bool _estBinaire;
        /// <summary>
        /// True for double-wall projects. In binary files it adds 4 header bytes and means wall-2
        /// records follow the wall-1 records of the same phase.
        /// </summary>
        private bool _isDoubleWall;
        /// <summary>
        /// Phases of wall 1 ordered by branch hierarchy. The phase numbers found in the result
        /// files are used as positions in this list.
        /// </summary>
        private List<Phase> _firstWallPhases;
        /// <summary>
        /// Same ordering for wall 2; null unless the project is double-wall.
        /// </summary>
        private List<Phase> _secondWallPhases;

        /// <summary>
        /// When true, results are loaded even if the archive stamp differs from the project's
        /// LastCalculation.
        /// </summary>
        public static bool KeepTempFiles;

        /// <summary>
        /// Returns true only if every chained reader returned true. Any exception other than
        /// NoELUResultException raised inside the ULS block reaches the outer handlers, is passed
        /// to ExceptionManager, and yields false, even if some results were already cleared or
        /// partly reloaded.
        /// </summary>
        public bool ChargeResultatsProjet(Project projet)
        {
            _project = projet;
            try
            {
                // Makes code page 1252 available to Encoding.GetEncoding, which every text reader
                // below uses.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                bool isDataRead = false;
                // Converge starts true. Later it is overwritten by ChargeResultatsInfos and then
                // only ANDed down by PostProdConvergence.
                _project.Converge = true;
                // Raised only after the whole ULS block completes without exception. The Infos,
                // equalization and convergence steps all test it.
                _project.HasEluResults = false;

                // The archive stays open until every reader and post-processing step has run, then
                // it is disposed.
                using (ZipArchive zip1 = ZipFile.OpenRead(_project.GetResultFilePath()))
                {
                    // Full text of file.time, or an empty string if reading it threw.
                    string strCalculDate = ChargeDateCalcul(zip1);
                    // On a stamp mismatch without KeepTempFiles and without the literal "None",
                    // the else branch clears results and isDataRead stays false, so the method
                    // returns false.
                    if (KeepTempFiles || _project.LastCalculation == strCalculDate || strCalculDate == "None")
                    {
                        // Previous results are dropped before any reader refills the phases.
                        _project.ClearAllResults(false);
                        _isDoubleWall = _project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran;
                        // Computed once here; the readers index these lists by the phase numbers
                        // read from the files.
                        _firstWallPhases = _project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
                        _secondWallPhases = _isDoubleWall ? _project.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy() : null;
                        // Must run first: it sets _estBinaire and creates the ResultatsELS objects
                        // that ok013 and ok015 write into.
                        isDataRead = ChargeResultatsok011(zip1);
                        if (isDataRead)
                        {
                            // Fills the abutment resultants of the ResultatsELS objects created by
                            // ok011.
                            isDataRead = ChargeResultatsok013(zip1);
                        }
                        if (isDataRead)
                        {
                            // Adds anchor force results to the SLS dictionaries of each phase.
                            isDataRead = ChargeResultatsok015(zip1);
                        }

                        // Chargement des données ELU
                        if (_project.ProjectOptions.EffectuerVerificationsELU)
                        {
                            // If any ULS step throws NoELUResultException, the ULS results are
                            // cleared, HasEluResults stays false and loading goes on with
                            // isDataRead unchanged.
                            try
                            {
                                if (isDataRead)
                                {
                                    // This step creates the ULS result objects through
                                    // GetOrInitULSResults, and the later ULS readers write into
                                    // them.
                                    isDataRead = ChargeResultatsSyntheseELU(zip1); // Va charger ELU/ok061, ok081 et ok071
                                }

                                if (isDataRead)
                                {
                                    // Binary mode only; in text mode nothing is read and true is
                                    // returned.
                                    isDataRead = ChargeResultatsElu(zip1);
                                }

                                if (isDataRead)
                                {
                                    // Writes into ULS rows by computed index, so the rows must
                                    // already exist from the earlier ULS steps.
                                    isDataRead = ChargeResultatsok021(zip1);
                                }


                                if (isDataRead)
                                {
                                    isDataRead = ChargeResultatsok023(zip1);
                                }

                                if (isDataRead)
                                {
                                    isDataRead = ChargeResultatsok025(zip1);
                                }

                                if (isDataRead)
                                {
                                    // Loads the Kranz check rows for MISS-type ULS results; always
                                    // returns true when it does not throw.
                                    isDataRead = ChargeResultatsELUKRZ(zip1);
                                }


                                if (isDataRead)
                                {
                                    // The ok067, ok068 and ok069 readers return nothing and
                                    // swallow every exception, so a missing or short entry neither
                                    // stops loading nor changes isDataRead.
                                    ChargeResultatsok067(zip1);
                                }

                                if (isDataRead)
                                {
                                    ChargeResultatsok068(zip1);
                                }

                                if (isDataRead)
                                {
                                    ChargeResultatsok069(zip1);
                                }

                                // Runs after all ULS rows are loaded, and runs even if a chained
                                // step above returned false.
                                ChargeResultatsEluCalculMinMax(_project.DonneesProjet1);

                                if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                                {
                                    ChargeResultatsEluCalculMinMax(_project.DonneesProjet2);
                                }
                                // Reached whenever no exception was thrown, including when a
                                // chained step returned false.
                                _project.HasEluResults = true;


                            }
                            catch (NoELUResultException nrEx)
                            {
                                ExceptionManager.ManageException(nrEx);
                                // Drops any partial ULS data so no half-loaded ULS results remain.
                                _project.ClearULSResults();
                            }
                        }

                        if (isDataRead)
                        {
                            // Reads iteration counts and sets the per-phase and project
                            // convergence flags. Its result is the last one that can turn
                            // isDataRead false.
                            isDataRead = ChargeResultatsInfos(zip1);
                        }

                        if (isDataRead)
                        {
                            // Removes result rows whose level is not on the wall for that phase,
                            // before equalization aligns the rows across phases.
                            PostProdCleanUselessEmptyLines();
                        }

                        Stopwatch sw = new Stopwatch();
                        sw.Start();

                        if (isDataRead && _project.HasEluResults)
                        {
                            // Only with ULS results, because equalization works on ResultatsELU
                            // rows.
                            this.PostProdEqualizeELULevels();
                        }

                        if (isDataRead)
                        {
                            // Runs last, since it ANDs into the flags set by ChargeResultatsInfos.
                            PostProdConvergence();
                        }
                    }
                    else
                    {
                        // Stamp mismatch: stale results are removed and false is returned.
                        _project.ClearAllResults();
                    }
                }
                return isDataRead;
            }
            catch (NotFiniteNumberException bEx)
            {
                ExceptionManager.ManageException(bEx);
                return false;
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex);
                return false;
            }
        }
        #region Post Production

        /// <summary>
        /// Applies the cleanup to wall 1, and to wall 2 when the project is double-wall.
        /// </summary>
        private void PostProdCleanUselessEmptyLines()
        {
            PostProdCleanUselessEmptyLines(_project.DonneesProjet1);
            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                PostProdCleanUselessEmptyLines(_project.DonneesProjet2);
            }
        }

        /// <summary>
        /// For each phase, trims its SLS rows and, when present, its ULS rows. The phase's position
        /// in the ordered list is passed to IsCoteOnEcran as the phase index.
        /// </summary>
        private void PostProdCleanUselessEmptyLines(DonneesProjet dp)
        {
            List<Phase> phasesOrdered = dp.Phasage.GetPhasesOrderedByBranchHierarchy();
            for (int iPhase = 0; iPhase < phasesOrdered.Count; iPhase++)
            {
                if (phasesOrdered[iPhase].HasResults(false))
                {
                    PostProdCleanUselessEmptyLines(dp, iPhase, phasesOrdered[iPhase].ResultatsELS);
                }

                if (phasesOrdered[iPhase].HasResults(true))
                {
                    // HasResults(true) alone does not guarantee a ResultatsELU object, so null is
                    // checked before trimming.
                    if (phasesOrdered[iPhase].ResultatsELU != null)
                    {
                        PostProdCleanUselessEmptyLines(dp, iPhase, phasesOrdered[iPhase].ResultatsELU);
                    }
                }
            }
        }

        /// <summary>
        /// Walks from the last row down so that RemoveAt only shifts rows already visited. For
        /// example, with five rows, removing row 3 leaves rows 0 to 2 at their indexes for the next
        /// checks.
        /// </summary>
        private void PostProdCleanUselessEmptyLines(DonneesProjet dp, int iPhase, ResultatsELU resultatsELU)
        {
            for (int iLine = resultatsELU.LignesResultats.Count - 1; iLine >= 0; iLine--)
            {
                if (!dp.IsCoteOnEcran(resultatsELU.LignesResultats[iLine].Niveau, iPhase, true, true))
                {
                    resultatsELU.LignesResultats.RemoveAt(iLine);
                }
            }
        }

        /// <summary>
        /// SLS counterpart of the overload above, with the same backward walk; a separate overload
        /// exists because the result types differ.
        /// </summary>
        private void PostProdCleanUselessEmptyLines(DonneesProjet dp, int iPhase, ResultatsELS resultatsELS)
        {
            for (int iLine = resultatsELS.LignesResultats.Count - 1; iLine >= 0; iLine--)
            {
                if (!dp.IsCoteOnEcran(resultatsELS.LignesResultats[iLine].Niveau, iPhase, true, true))
                {
                    resultatsELS.LignesResultats.RemoveAt(iLine);
                }
            }
        }

        /// <summary>
        /// Equalizes wall 1, and wall 2 when the project is double-wall.
        /// </summary>
        private void PostProdEqualizeELULevels()
        {
            PostProdEqualizeELULevelsOnWall(_project.DonneesProjet1);
            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                PostProdEqualizeELULevelsOnWall(_project.DonneesProjet2);
            }
        }

        /// <summary>
        /// Walks row indexes from 0 upward. For each index, GetZForIndex gives the target level,
        /// and every phase after the first whose row at that index has another level gets a new row
        /// inserted there. Rows of the same index then share a level across phases. The walk ends
        /// when GetZForIndex returns NaN, meaning the index is past every phase's row count.
        /// Inserted rows lengthen the lists, so the end is re-evaluated on each pass.
        /// </summary>
        private void PostProdEqualizeELULevelsOnWall(DonneesProjet dp)
        {
            int index = 0;
            bool equalized = false;
            double lastZ = double.NaN;
            while (!equalized)
            {
                double z = GetZForIndex(dp, index);
                if (double.IsNaN(z))
                {
                    equalized = true;
                }
                else
                {
                    // Marks a level repeated at two consecutive indexes, for example z = -5.0 at
                    // index 3 and again at index 4. The inserted row is then a copy of the
                    // previous row instead of an interpolation.
                    bool duplicate = index > 0 && z == lastZ;
                    dp.Phasage.GetPhasesOrderedByBranchHierarchy().ForEach(p =>
                    {
                        // The first phase in the list, index 0 and the last row of each phase are
                        // never touched. Every insertion therefore has a real previous row at
                        // index - 1 and an existing row at index to interpolate between.
                        if (p.IndexInOrderedPhaseList > 0 && index > 0 && index < p.ResultatsELU.LignesResultats.Count - 1 && z != p.ResultatsELU.LignesResultats[index].Niveau.Value)
                        {
                            // On insère un résultat au niveau spécifique
                            InsertResultLine(p.ResultatsELU.LignesResultats, index, z, duplicate, p.ResultatsELU.LignesResultats[index - 1], p.ResultatsELU.LignesResultats[index]);
                        }
                    });
                    index++;
                }
                // Updated on every pass, so the duplicate test always compares with the level of
                // the previous index.
                lastZ = z;
            }
        }

        /// <summary>
        /// Builds a row of the same class as previousLine (MEL or plain ULS row) and inserts it at
        /// index. It either copies the previous row or interpolates every numeric field at level z
        /// between previousLine and nextLine.
        /// </summary>
        private static void InsertResultLine(List<LigneResultatsELU> lignesResultats, int index, double z, bool duplicate, LigneResultatsELU previousLine, LigneResultatsELU nextLine)
        {
            // On insère un résultat au niveau spécifique
            LigneResultatsELU ligne = previousLine is LigneResultatsELUMEL ? new LigneResultatsELUMEL() : new LigneResultatsELU();

            // On cloone simplement le résultat.
            if (duplicate)
            {
                // The copied row takes every value from previousLine, including its level; z is
                // not written in this branch.
                ligne.CopyFrom(previousLine);
            }
            else
            {
                // Level first, then every listed field interpolated at z through InterpolateField
                // using the two neighbouring rows.
                ligne.Niveau.Value = z;
                ligne.InterpolateField(n => n.Rotation, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.Deplacement, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiqueMomentFlechissant, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiqueEffortTranchant, z, previousLine, nextLine);
                // Soil states are copied from previousLine rather than interpolated.
                ligne.EtatSolGauche = previousLine.EtatSolGauche;
                ligne.EtatSolDroite = previousLine.EtatSolDroite;
                ligne.InterpolateField(n => n.ValeurCaracteristiquePressionHorizontaleGauche, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiquePressionHorizontaleDroite, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiquePressionEauGauche, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiquePressionEauDroite, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiquePressionVerticaleGauche, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiquePressionVerticaleDroite, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiquePousseeMobilisableGauche, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiquePousseeMobilisableDroite, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiqueButeeMobilisableGauche, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiqueButeeMobilisableDroite, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiquePressionDifferentielle, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiqueEffortDeVoute, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCaracteristiqueEffortNormal, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.PressionInitialeTerresGauche, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.PressionInitialeTerresDroite, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCalculMomentFlechissant, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCalculEffortTranchant, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCalculPressionDifferentielle, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCalculEffortDeVoute, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.ValeurCalculEffortNormal, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.PressionVerticaleTerresCotePoussee, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.PressionVerticaleTerresCoteButee, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.EffortVerticalTirants, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.EffortVerticalForcesLineaires, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.V_Miss, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.MMiss, z, previousLine, nextLine);
                ligne.InterpolateField(n => n.N_Miss, z, previousLine, nextLine);
            }
            // Inserting at index pushes the former row at index, which is nextLine, to index + 1,
            // so the new row sits between its two neighbours.
            lignesResultats.Insert(index, ligne);
        }



        /// <summary>
        /// Returns the level row `index` should have across phases, or NaN once every phase has run
        /// out of rows. Levels are sorted ascending and reversed in Cotes (level) mode. So in depth
        /// mode the smallest value wins, and in Cotes mode the largest. The result is always
        /// the level nearest the top of the wall.
        /// </summary>
        private double GetZForIndex(DonneesProjet dp, int index)
        {
            // On a besoin de connaître le ligne avec le Z le plus bas (attention 
            // que les cotes soient en positif ou négatif)
            List<double> availableZ = new List<double>();
            // Collects the level at this row index from every phase except the first in the
            // ordered list, skipping phases that have fewer rows than index + 1.
            dp.Phasage.GetPhasesOrderedByBranchHierarchy().ForEach(p =>
            {
                if (p.IndexInOrderedPhaseList > 0 && index < p.ResultatsELU.LignesResultats.Count)
                {
                    availableZ.Add(p.ResultatsELU.LignesResultats[index].Niveau.Value);
                }
            });

            // Si on a pas de z on renvoie NaN (s'il manque sur 1 phase on ignore les résultats)
            if (availableZ.Count == 0)
            {
                // No phase has a row at this index, which is what ends the equalization loop.
                return double.NaN;
            }

            // For example, the levels [2.0, 1.5, 2.0] sort to [1.5, 2.0, 2.0]. Depth mode returns
            // 1.5, and Cotes mode reverses the list and returns 2.0.
            availableZ.Sort();
            if (_project.ProjectOptions.TypeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Cotes)
            {
                availableZ.Reverse();
            }
            return availableZ[0];

        }

        /// <summary>
        /// Les résultats ne sont pas convergés si la valeur absolue du déplacement 
        /// maximum de phase est supérieure à la hauteur de l'écran de la première 
        /// phase de calcul (à un dixième de celle-ci hors KREA).
        /// </summary>
        private void PostProdConvergence()
        {
            // With fewer than two phases, there is no phase 1 to take a threshold from, so no
            // flags are changed.
            if (_firstWallPhases.Count < 2)
            {
                return;
            }
            // The threshold is the absolute level span of phase 1's SLS rows. For example,
            // NiveauMax 0 and NiveauMin -12 give 12. Displacements are divided by 1000 before the
            // comparison, so a stored maximum of 13000 becomes 13, which exceeds 12.
            double convergenceThreshold = Math.Abs(_firstWallPhases[1].ResultatsELS.NiveauMax - _firstWallPhases[1].ResultatsELS.NiveauMin);
            bool converge = true;
            // Reset before the scan. In the non-KREA branch it takes the failing phase's AConverge
            // value from before this scan.
            _project.SpecialAMRetainConvergenceMessage = false;
            foreach (Phase iPhase in _firstWallPhases)
            {
                // Phases without SLS results are skipped entirely, including the wall-2 check.
                if (iPhase.ResultatsELS != null)
                {
                    // KREA compares with the full span; other programs compare with a tenth of it,
                    // so 12 becomes 1.2.
                    if (Configuration.ProgramName == Configuration.EnumProgram.KREA)
                    {
                        if (Math.Abs(iPhase.ResultatsELS.ValeurCaracteristiqueDeplacementMax.Value / 1000) > convergenceThreshold
                            || Math.Abs(iPhase.ResultatsELS.ValeurCaracteristiqueDeplacementMin.Value / 1000) > convergenceThreshold)
                        {
                            converge = false;
                            // A failing phase is reported as having used the configured maximum
                            // number of iterations.
                            iPhase.ResultatsELS.NbIterations = (int)_project.ProjectOptions.NbIterationParPhase.Value;
                        }
                    }
                    else
                    {
                        if (Math.Abs(iPhase.ResultatsELS.ValeurCaracteristiqueDeplacementMax.Value / 1000) > convergenceThreshold / 10
                            || Math.Abs(iPhase.ResultatsELS.ValeurCaracteristiqueDeplacementMin.Value / 1000) > convergenceThreshold / 10)
                        {
                            converge = false;
                            iPhase.ResultatsELS.NbIterations = (int)_project.ProjectOptions.NbIterationParPhase.Value;
                            _project.SpecialAMRetainConvergenceMessage = iPhase.ResultatsELS.AConverge;
                        }
                    }
                    // The converge flag carries from phase to phase, so once one phase fails,
                    // every later phase in the list is also marked not converged.
                    iPhase.ResultatsELS.AConverge = iPhase.ResultatsELS.AConverge && converge;
                    converge = iPhase.ResultatsELS.AConverge;
                    if (_project.HasEluResults)
                    {
                        // ULS flags are touched only when HasEluResults is true, because
                        // ResultatsELU is used without a null check.
                        iPhase.ResultatsELU.AConverge = iPhase.ResultatsELU.AConverge && converge;
                    }
                    // special case of double diaphragm
                    if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                    {
                        // Wall 2 gets its own threshold from its own phase 1, computed with the
                        // same span rule.
                        List<Phase> xPhasesOrderedDouble = _project.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy();
                        double xConvergenceThreshold = Math.Abs(xPhasesOrderedDouble[1].ResultatsELS.NiveauMax - xPhasesOrderedDouble[1].ResultatsELS.NiveauMin);

                        // The wall-2 phase at the same position is checked, so both ordered lists
                        // are expected to line up phase for phase.
                        int iPhaseIndex = _firstWallPhases.IndexOf(iPhase);
                        if (Configuration.ProgramName == Configuration.EnumProgram.KREA)
                        {
                            if (Math.Abs(xPhasesOrderedDouble[iPhaseIndex].ResultatsELS.ValeurCaracteristiqueDeplacementMax.Value / 1000) > xConvergenceThreshold
                                   || Math.Abs(xPhasesOrderedDouble[iPhaseIndex].ResultatsELS.ValeurCaracteristiqueDeplacementMin.Value / 1000) > xConvergenceThreshold)

                            {
                                converge = false;
                                iPhase.ResultatsELS.NbIterations = (int)_project.ProjectOptions.NbIterationParPhase.Value;
                            }
                        }
                        else
                        {
                            if (Math.Abs(xPhasesOrderedDouble[iPhaseIndex].ResultatsELS.ValeurCaracteristiqueDeplacementMax.Value / 1000) > xConvergenceThreshold / 10
                                || Math.Abs(xPhasesOrderedDouble[iPhaseIndex].ResultatsELS.ValeurCaracteristiqueDeplacementMin.Value / 1000) > xConvergenceThreshold / 10)
                            {
                                converge = false;
                                iPhase.ResultatsELS.NbIterations = (int)_project.ProjectOptions.NbIterationParPhase.Value;
                                _project.SpecialAMRetainConvergenceMessage = iPhase.ResultatsELS.AConverge;
                            }
                        }
                        // A wall-2 failure lowers the wall-1 phase's flags. Those flags and the
                        // iteration count are then copied to wall 2, so both walls report the same
                        // convergence.
                        iPhase.ResultatsELS.AConverge = iPhase.ResultatsELS.AConverge && converge;
                        converge = iPhase.ResultatsELS.AConverge;
                        if (_project.HasEluResults)
                        {
                            iPhase.ResultatsELU.AConverge = iPhase.ResultatsELU.AConverge && converge;
                        }
                        xPhasesOrderedDouble[iPhaseIndex].ResultatsELS.AConverge = iPhase.ResultatsELS.AConverge;
                        xPhasesOrderedDouble[iPhaseIndex].ResultatsELS.NbIterations = iPhase.ResultatsELS.NbIterations;
                        if (_project.ProjectOptions.EffectuerVerificationsELU && _project.HasEluResults)
                        {
                            xPhasesOrderedDouble[iPhaseIndex].ResultatsELU.AConverge = iPhase.ResultatsELU.AConverge;
                            xPhasesOrderedDouble[iPhaseIndex].ResultatsELU.NbIterations = iPhase.ResultatsELU.NbIterations;
                        }
                    }

                }
            }
            // ANDed so that a false value already set by ChargeResultatsInfos is kept.
            _project.Converge = _project.Converge && converge;
        }
        #endregion Post Production

        #region ok068 - ok069
        /// <summary>
        /// Reads soil-modification design values from file.ok068, one pair of rows per action. Any
        /// exception, such as a missing entry or a short file, is swallowed, possibly after some
        /// actions were already filled.
        /// </summary>
        private void ChargeResultatsok068(ZipArchive zip1)
        {
            try
            {
                using (MemoryStream ms = zip1.GetEntry("file.ok068").OpenStream())
                {
                    using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                    {
                        // Wall-1 actions come first and wall-2 actions are appended, so the list
                        // order must match the row order in the file.
                        List<KReaAction> listModifcouche = _project.DonneesProjet1.Phasage.GetAllActionsOfType(EnumActions.ModificationCouche, false);
                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            listModifcouche.AddRange(_project.DonneesProjet2.Phasage.GetAllActionsOfType(EnumActions.ModificationCouche, false));
                        }
                        ChargeResultatsActionsSol(sr, listModifcouche);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same as ok068, but for ApplicationFrac actions read from file.ok069.
        /// </summary>
        private void ChargeResultatsok069(ZipArchive zip1)
        {
            try
            {
                using (MemoryStream ms = zip1.GetEntry("file.ok069").OpenStream())
                {
                    using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                    {
                        List<KReaAction> listFracagehydro = _project.DonneesProjet1.Phasage.GetAllActionsOfType(EnumActions.ApplicationFrac, false);
                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            listFracagehydro.AddRange(_project.DonneesProjet2.Phasage.GetAllActionsOfType(EnumActions.ApplicationFrac, false));
                        }
                        ChargeResultatsActionsSol(sr, listFracagehydro);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Each action consumes two rows: the first fills the Miss values and the second the Mel
        /// values, both from columns 4 to 10. The first four columns are not used. The cast throws
        /// if an action does not implement ISoilAction, and the callers' catch swallows that.
        /// </summary>
        private static void ChargeResultatsActionsSol(StreamReader sr, List<KReaAction> listModifcouche)
        {
            foreach (KReaAction action in listModifcouche)
            {
                ISoilAction soilAction = (ISoilAction)action;
                // A fresh SoilDesignValues replaces any values from an earlier load before the
                // rows are read.
                soilAction.DesignValues = new SoilDesignValues();
                double[] arrInfos = K0Tools.GetNextArrayFromStreamReader(sr);
                soilAction.DesignValues.Miss.Phi.Value = arrInfos[4];
                soilAction.DesignValues.Miss.C.Value = arrInfos[5];
                soilAction.DesignValues.Miss.DeltaC.Value = arrInfos[6];
                soilAction.DesignValues.Miss.KaY.Value = arrInfos[7];
                soilAction.DesignValues.Miss.KpY.Value = arrInfos[8];
                soilAction.DesignValues.Miss.Kac.Value = arrInfos[9];
                soilAction.DesignValues.Miss.Kpc.Value = arrInfos[10];
                arrInfos = K0Tools.GetNextArrayFromStreamReader(sr);
                soilAction.DesignValues.Mel.Phi.Value = arrInfos[4];
                soilAction.DesignValues.Mel.C.Value = arrInfos[5];
                soilAction.DesignValues.Mel.DeltaC.Value = arrInfos[6];
                soilAction.DesignValues.Mel.KaY.Value = arrInfos[7];
                soilAction.DesignValues.Mel.KpY.Value = arrInfos[8];
                soilAction.DesignValues.Mel.Kac.Value = arrInfos[9];
                soilAction.DesignValues.Mel.Kpc.Value = arrInfos[10];
            }
        }
        #endregion

        #region ok067

        /// <summary>
        /// Reads soil layer design values from file.ok067 in four blocks: all wall-1 Miss rows,
        /// wall-2 Miss rows, all wall-1 Mel rows, then wall-2 Mel rows. Each row's columns 1 to 7
        /// are used. Any exception is swallowed.
        /// </summary>
        private void ChargeResultatsok067(ZipArchive zip1)
        {
            try
            {
                using (MemoryStream ms = zip1.GetEntry("file.ok067").OpenStream())
                {
                    using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                    {
                        foreach (Soil sol1 in _project.DonneesProjet1.CouchesSol)
                        {
                            sol1.DesignValues = new SoilDesignValues();
                            double[] arrInfos = K0Tools.GetNextArrayFromStreamReader(sr);
                            sol1.DesignValues.Miss.Phi.Value = arrInfos[1];
                            sol1.DesignValues.Miss.C.Value = arrInfos[2];
                            sol1.DesignValues.Miss.DeltaC.Value = arrInfos[3];
                            sol1.DesignValues.Miss.KaY.Value = arrInfos[4];
                            sol1.DesignValues.Miss.KpY.Value = arrInfos[5];
                            sol1.DesignValues.Miss.Kac.Value = arrInfos[6];
                            sol1.DesignValues.Miss.Kpc.Value = arrInfos[7];
                        }
                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            foreach (Soil sol2 in _project.DonneesProjet2.CouchesSol)
                            {
                                double[] arrInfos = K0Tools.GetNextArrayFromStreamReader(sr);
                                sol2.DesignValues = new SoilDesignValues();
                                sol2.DesignValues.Miss.Phi.Value = arrInfos[1];
                                sol2.DesignValues.Miss.C.Value = arrInfos[2];
                                sol2.DesignValues.Miss.DeltaC.Value = arrInfos[3];
                                sol2.DesignValues.Miss.KaY.Value = arrInfos[4];
                                sol2.DesignValues.Miss.KpY.Value = arrInfos[5];
                                sol2.DesignValues.Miss.Kac.Value = arrInfos[6];
                                sol2.DesignValues.Miss.Kpc.Value = arrInfos[7];
                            }
                        }
                        // No new SoilDesignValues here; the Mel pass writes into the objects
                        // created by the Miss pass above.
                        foreach (Soil sol1 in _project.DonneesProjet1.CouchesSol)
                        {
                            double[] arrInfos = K0Tools.GetNextArrayFromStreamReader(sr);
                            sol1.DesignValues.Mel.Phi.Value = arrInfos[1];
                            sol1.DesignValues.Mel.C.Value = arrInfos[2];
                            sol1.DesignValues.Mel.DeltaC.Value = arrInfos[3];
                            sol1.DesignValues.Mel.KaY.Value = arrInfos[4];
                            sol1.DesignValues.Mel.KpY.Value = arrInfos[5];
                            sol1.DesignValues.Mel.Kac.Value = arrInfos[6];
                            sol1.DesignValues.Mel.Kpc.Value = arrInfos[7];
                        }
                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            foreach (Soil sol2 in _project.DonneesProjet2.CouchesSol)
                            {
                                double[] arrInfos = K0Tools.GetNextArrayFromStreamReader(sr);
                                sol2.DesignValues.Mel.Phi.Value = arrInfos[1];
                                sol2.DesignValues.Mel.C.Value = arrInfos[2];
                                sol2.DesignValues.Mel.DeltaC.Value = arrInfos[3];
                                sol2.DesignValues.Mel.KaY.Value = arrInfos[4];
                                sol2.DesignValues.Mel.KpY.Value = arrInfos[5];
                                sol2.DesignValues.Mel.Kac.Value = arrInfos[6];
                                sol2.DesignValues.Mel.Kpc.Value = arrInfos[7];
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        #endregion

        #region  File.Info

        /// <summary>
        /// Returns the whole text of file.time, with no trimming, so the stamp comparison in the
        /// caller is exact. Any failure yields the initial empty string.
        /// </summary>
        private static string ChargeDateCalcul(ZipArchive zip1)
        {
            string strDateCalcul = string.Empty;
            try
            {
                using (MemoryStream ms = zip1.GetEntry("file.time").OpenStream())
                {
                    using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                    {
                        strDateCalcul = sr.ReadToEnd();
                    }
                }
            }
            catch
            {

            }
            return strDateCalcul;
        }


        /// <summary>
        /// Reads file.info as rows of (result type, phase, iteration count). Unlike the ok067 to
        /// ok069 readers, it has no local catch, so any failure reaches the outer handler and the
        /// load returns false.
        /// </summary>
        private bool ChargeResultatsInfos(ZipArchive zip1)
        {
            using (MemoryStream ms = zip1.GetEntry("file.info").OpenStream())
            {
                using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                {
                    // Running flags: once a phase fails, every later row has its flag computed as
                    // false.
                    bool converge = true;
                    bool convergeELU = true;
                    while (!sr.EndOfStream)
                    {
                        double[] array = K0Tools.GetNextArrayFromStreamReader(sr);
                        // Empty rows, such as blank lines, are skipped.
                        if (array.Length == 0)
                        {
                            continue;
                        }
                        // The phase is always looked up in the wall-1 list. A first column of 1
                        // means an SLS row; any other value is handled as a ULS row.
                        int iEcran = (int)array[0];
                        int iPhase = (int)array[1];
                        int nbIterations = (int)array[2];
                        List<Phase> phasesOrdered = _project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
                        if (iPhase >= phasesOrdered.Count)
                        {
                            continue;
                        }
                        Phase phase = phasesOrdered[iPhase];
                        switch (iEcran)
                        {
                            case 1:
                                // SLS
                                phase.ResultatsELS.NbIterations = nbIterations;
                                // Converged means strictly fewer iterations than the configured
                                // maximum. With a maximum of 50, a count of 49 converges and a
                                // count of 50 does not.
                                phase.ResultatsELS.AConverge = converge && (nbIterations < _project.ProjectOptions.NbIterationParPhase.Value);

                                converge = phase.ResultatsELS.AConverge;
                                break;
                            default:
                                // ELU
                                if (_project.HasEluResults)
                                {
                                    // Keeps the largest ULS iteration count seen for this phase
                                    // when several ULS rows refer to it.
                                    if (phase.ResultatsELU.NbIterations < nbIterations)
                                    {
                                        phase.ResultatsELU.NbIterations = nbIterations;
                                    }

                                    // Recomputed from the stored SLS count, so the SLS chain also
                                    // advances on ULS rows.
                                    phase.ResultatsELS.AConverge = converge && (phase.ResultatsELS.NbIterations < _project.ProjectOptions.NbIterationParPhase.Value);

                                    converge = phase.ResultatsELS.AConverge;

                                    phase.ResultatsELU.AConverge = convergeELU && (phase.ResultatsELU.NbIterations < _project.ProjectOptions.NbIterationParPhase.Value);


                                    convergeELU = phase.ResultatsELU.AConverge;
                                }

                                break;
                        }
                        // Wall 2 has no rows of its own here; it copies wall 1's counts and flags
                        // at the same position.
                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            List<Phase> phases2 = _project.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy();
                            phases2[iPhase].ResultatsELS.NbIterations = phase.ResultatsELS.NbIterations;
                            phases2[iPhase].ResultatsELS.AConverge = phase.ResultatsELS.AConverge;
                            if (_project.ProjectOptions.EffectuerVerificationsELU && _project.HasEluResults)
                            {
                                phases2[iPhase].ResultatsELU.NbIterations = phase.ResultatsELU.NbIterations;
                                phases2[iPhase].ResultatsELU.AConverge = phase.ResultatsELU.AConverge;
                            }
                        }
                    }
                    // Overwrites the project flag with the combined SLS and ULS chains.
                    _project.Converge = convergeELU & converge;
                }
            }
            // Returns true whenever no exception was thrown.
            return true;
        }
        #endregion


        #region ok011

        /// <summary>
        /// Loads the SLS rows of every phase from file.ok011, then computes each phase's min and
        /// max. Always returns true when it does not throw.
        /// </summary>
        private bool ChargeResultatsok011(ZipArchive zip1)
        {
            _estBinaire = false;
            // ok011 : the YoYo (oups, sorry !) - the file containing all SLS results.
            using (MemoryStream msOpened = zip1.GetEntry("file.ok011").OpenStream())
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // Copied into a separate stream so that it can be rewound for the text
                    // fallback after the binary probe.
                    msOpened.CopyTo(ms);
                    ms.Position = 0;

                    // leaveOpen true keeps ms usable after the BinaryReader is disposed, which the
                    // text fallback below relies on.
                    using (BinaryReader br = new BinaryReader(ms, Encoding.UTF8, true))
                    {
                        // passage des 4 premiers octets du fichier inutiles 
                        br.BaseStream.Seek(4, SeekOrigin.Current);
                        // S'il y a 2 écrans de calcul, on passe 4 octets
                        if (_isDoubleWall)
                        {
                            br.BaseStream.Seek(4, SeekOrigin.Current);
                        }
                        // Probe: after the header bytes, the first record must name wall 1 and
                        // phase 1. Anything else is parsed as text.
                        short x1EcranFichierOK011 = br.ReadInt16();
                        int x1Phase = br.ReadInt16();

                        // Rewinds to offset 0 before ReadBinaryPhaseok11 reads.
                        br.BaseStream.Seek(0, SeekOrigin.Begin);
                        if (x1EcranFichierOK011 == 1 && x1Phase == 1)
                        {
                            _estBinaire = true;
                            // Starts at phase 1, so phase 0 gets no rows from this file. Within
                            // each phase, wall 2's block follows wall 1's, matching the file
                            // order.
                            for (int iPhase = 1; iPhase < _firstWallPhases.Count; iPhase++)
                            {
                                // Chargement des résultats ELS
                                if (_firstWallPhases[iPhase].ResultatsELS == null)
                                {
                                    _firstWallPhases[iPhase].ResultatsELS = new ResultatsELS();
                                }

                                // The row list is replaced, not appended to.
                                _firstWallPhases[iPhase].ResultatsELS.LignesResultats = K0Tools.ReadBinaryPhaseok11(br, iPhase, 1, _isDoubleWall);

                                if (_isDoubleWall)
                                {
                                    // On complete ensuite le resultats pour le rideau 2
                                    if (_secondWallPhases[iPhase].ResultatsELS == null)
                                    {
                                        _secondWallPhases[iPhase].ResultatsELS = new ResultatsELS();
                                    }
                                    _secondWallPhases[iPhase].ResultatsELS.LignesResultats = K0Tools.ReadBinaryPhaseok11(br, iPhase, 2, _isDoubleWall);
                                }
                            }
                        }
                    }

                    if (!_estBinaire)
                    {
                        // Rewound because the binary probe already consumed bytes.
                        ms.Position = 0;
                        using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                        {
                            while (!sr.EndOfStream)
                            {
                                double[] lineValues = K0Tools.GetNextArrayFromStreamReader(sr);
                                // Column 0 is the phase and column 1 the wall. Columns 2, 3, 24
                                // and 25 are not passed to the row constructor.
                                int iPhase = Convert.ToInt32(lineValues[0]);
                                int iEcran = Convert.ToInt32(lineValues[1]);
                                // Rows for phases beyond the project's phase list are ignored.
                                if (iPhase >= _firstWallPhases.Count)
                                {
                                    continue;
                                }

                                // A wall number other than 1 selects wall 2.
                                ResultatsELS resultatELS = iEcran == 1 ? _firstWallPhases[iPhase].ResultatsELS : _secondWallPhases[iPhase].ResultatsELS;

                                if (resultatELS == null)
                                {
                                    // Ajout
                                    if (iEcran == 1)
                                    {
                                        _firstWallPhases[iPhase].ResultatsELS = new ResultatsELS();
                                        resultatELS = _firstWallPhases[iPhase].ResultatsELS;
                                    }
                                    else
                                    {
                                        _secondWallPhases[iPhase].ResultatsELS = new ResultatsELS();
                                        resultatELS = _secondWallPhases[iPhase].ResultatsELS;
                                    }
                                }

                                // Rows are appended in file order, so the file's row order becomes
                                // the list order.
                                resultatELS.LignesResultats.Add(new LigneResultatsELS(lineValues[4], lineValues[5],
                                    lineValues[6], lineValues[7], lineValues[8], Convert.ToInt32(lineValues[9]), Convert.ToInt32(lineValues[10]),
                                    lineValues[11], lineValues[12], lineValues[13], lineValues[14], lineValues[15], lineValues[16],
                                    lineValues[17], lineValues[18], lineValues[19], lineValues[20], lineValues[21], lineValues[22], lineValues[23], lineValues[26]));
                            }
                        }
                    }
                }
            }

            // Each phase computes its own min and max in parallel; phases without SLS results are
            // skipped by the null-conditional call.
            Parallel.ForEach(_firstWallPhases, iPhase =>
            {
                iPhase.ResultatsELS?.CalculeMinMax();
            });

            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                Parallel.ForEach(_secondWallPhases, iPhase =>
                {
                    iPhase.ResultatsELS?.CalculeMinMax();
                });
            }

            return true;
        }

        #endregion ok011

        #region ok013

        /// <summary>
        /// Loads the SLS abutment resultants and ratios of each phase from file.ok013. Always
        /// returns true when it does not throw.
        /// </summary>
        private bool ChargeResultatsok013(ZipArchive zip1)
        {
            using (MemoryStream msOpened = zip1.GetEntry("file.ok013").OpenStream())
            {
                if (_estBinaire)
                {
                    using (BinaryReader br = new BinaryReader(msOpened))
                    {
                        ChargeResultatsok013Binary(br);
                    }
                }
                else
                {
                    // Text mode reads from the start of the entry.
                    msOpened.Position = 0;

                    using (StreamReader sr = new StreamReader(msOpened, Encoding.GetEncoding(1252)))
                    {
                        while (!sr.EndOfStream)
                        {
                            double[] arrInfos = K0Tools.GetNextArrayFromStreamReader(sr);
                            int iPhase = (int)arrInfos[0];
                            int iEcran = (int)arrInfos[1];
                            // A wall number other than 1 selects wall 2.
                            List<Phase> phases = iEcran == 1 ? _firstWallPhases : _secondWallPhases;
                            if (iPhase >= phases.Count)
                            {
                                continue;
                            }
                            Phase iP = phases[iPhase];
                            iP.ResultatsELS.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value = arrInfos[2];
                            iP.ResultatsELS.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value = arrInfos[3];
                            iP.ResultatsELS.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value = arrInfos[4];
                            iP.ResultatsELS.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value = arrInfos[5];
                            iP.ResultatsELS.RapportButeesCaracteristiquesGauche.Value = arrInfos[6];
                            iP.ResultatsELS.RapportButeesCaracteristiquesDroite.Value = arrInfos[7];
                            // Called once the six values of this row are stored.
                            iP.ResultatsELS.ActualiseCoteButee(iP);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Binary layout: phases from 1 upward, with wall 2's record after wall 1's. The
        /// convergence chain runs across both walls, so a failure on either wall marks every later
        /// record as not converged.
        /// </summary>
        private void ChargeResultatsok013Binary(BinaryReader br)
        {
            bool converge = true;
            for (int iPhase = 1; iPhase < _firstWallPhases.Count; iPhase++)
            {
                K0Tools.ReadBinaryPhaseok13(br, _firstWallPhases[iPhase].ResultatsELS, iPhase, 1, _isDoubleWall);

                converge = converge && _firstWallPhases[iPhase].ResultatsELS.AConverge;
                _firstWallPhases[iPhase].ResultatsELS.AConverge = converge;

                // Si on a un deuxième rideau on le charge à la suite du 1
                if (_isDoubleWall)
                {
                    K0Tools.ReadBinaryPhaseok13(br, _secondWallPhases[iPhase].ResultatsELS, iPhase, 2, _isDoubleWall);
                    converge = converge && _secondWallPhases[iPhase].ResultatsELS.AConverge;
                    _secondWallPhases[iPhase].ResultatsELS.AConverge = converge;
                }
            }
        }

        #endregion ok013

        #region Ok015

        /// <summary>
        /// Loads SLS anchor forces from file.ok015 into each phase's ResultatsEffortsAncrages.
        /// Always returns true when it does not throw.
        /// </summary>
        private bool ChargeResultatsok015(ZipArchive zip1)
        {
            using (MemoryStream msOpened = zip1.GetEntry("file.ok015").OpenStream())
            {
                if (_estBinaire)
                {
                    using (BinaryReader br = new BinaryReader(msOpened))
                    {
                        for (int iPhase = 1; iPhase < _firstWallPhases.Count; iPhase++)
                        {
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> firstWallList = _firstWallPhases[iPhase].ResultatsELS.ResultatsEffortsAncrages;
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> secondWallList = _isDoubleWall ? _secondWallPhases[iPhase].ResultatsELS.ResultatsEffortsAncrages : null;
                            // This binary helper is shared with the ULS anchor file;
                            // secondWallList is null for single-wall projects.
                            K0Tools.ReadBinaryPhaseok1525(br, _project, firstWallList, secondWallList, iPhase);

                        }
                    }
                }
                else
                {
                    // Built once and used to resolve the action of every row.
                    QuaviFen.ProjectAnchorData anchorData = new ProjectAnchorData(_project);
                    msOpened.Position = 0;
                    using (StreamReader sr = new StreamReader(msOpened, Encoding.GetEncoding(1252)))
                    {
                        while (!sr.EndOfStream)
                        {
                            double[] ligne = K0Tools.GetNextArrayFromStreamReader(sr);
                            int iPhase = Convert.ToInt32(ligne[0]);
                            int iEcran = Convert.ToInt32(ligne[1]);
                            if (iPhase >= _firstWallPhases.Count)
                            {
                                continue;
                            }
                            Tuple<KReaAction, ResultatsEffortsAncrage> result = K0Tools.GetResultatAncrageFromok015Line(ligne, anchorData);
                            // Rows with wall code 4 or 7 go to both walls' dictionaries, using the
                            // same action key and the same result object.
                            if (iEcran == 4 || iEcran == 7)
                            {
                                _firstWallPhases[iPhase].ResultatsELS.ResultatsEffortsAncrages.Add(result.Item1, result.Item2);
                                _secondWallPhases[iPhase].ResultatsELS.ResultatsEffortsAncrages.Add(result.Item1, result.Item2);
                            }
                            else
                            {
                                // Other rows go to the phasage that owns the action, at position
                                // iPhase in its ordered list.
                                result.Item1.ParentPhase.ParentPhasage.GetPhasesOrderedByBranchHierarchy()[iPhase].ResultatsELS.ResultatsEffortsAncrages.Add(result.Item1, result.Item2);
                            }
                        }
                    }
                }
            }
            return true;
        }
        #endregion

        #region ok021

        /// <summary>
        /// Fills existing ULS rows from file.ok021. Rows are addressed by index, not appended, so
        /// the target rows must already exist. Always returns true when it does not throw.
        /// </summary>
        private bool ChargeResultatsok021(ZipArchive zip1)
        {
            using (MemoryStream ms = zip1.GetEntry("file.ok021").OpenStream())
            {
                if (_estBinaire)
                {
                    using (BinaryReader br = new BinaryReader(ms))
                    {

                        // Pour les calculs de diaphragmes double
                        // On a un second entier à relire
                        br.BaseStream.Seek(4, SeekOrigin.Begin);
                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            br.BaseStream.Seek(4, SeekOrigin.Current);
                        }

                        while (br.BaseStream.Position < br.BaseStream.Length)
                        {
                            // Each record begins with four shorts: phase, wall, and two numbers
                            // that are combined into the row index.
                            int x1Phase = br.ReadInt16();
                            short x1Ecran = br.ReadInt16();
                            short x2Ecran = br.ReadInt16();
                            int x2Phase = br.ReadInt16();

                            // Two rows per x2Ecran step. For example, x2Ecran 3 and x2Phase 2 give
                            // (3 - 1) * 2 + 2 - 1 = 5.
                            int iLigne = ((x2Ecran - 1) * 2) + x2Phase - 1;

                            List<Phase> phases = x1Ecran == 1 ? _firstWallPhases : _secondWallPhases;
                            if (x1Phase < phases.Count)
                            {
                                if (!phases[x1Phase].EcranConsole)
                                {
                                    LigneResultatsELU ligneActuelle = phases[x1Phase].ResultatsELU.LignesResultats[iLigne];
                                    K0Tools.ReadBinaryLineToResultat(br, ligneActuelle, -1);
                                }
                                else
                                {
                                    // Moves past 316 bytes without reading them, so the next loop
                                    // pass starts on the following record header.
                                    br.BaseStream.Seek(316, SeekOrigin.Current);
                                }
                            }
                            else
                            {
                                // An out-of-range phase jumps to the end, which stops the loop and
                                // ignores any remaining records.
                                br.BaseStream.Seek(0, SeekOrigin.End);
                            }
                        }
                    }
                }
                else
                {
                    ms.Position = 0;
                    using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                    {
                        while (!sr.EndOfStream)
                        {
                            double[] lignes = K0Tools.GetNextArrayFromStreamReader(sr);

                            int iPhase = Convert.ToInt32(lignes[0]);
                            int iEcran = Convert.ToInt32(lignes[1]);
                            // Same index formula as the binary branch, using columns 2 and 3.
                            int iLigne = (Convert.ToInt32(lignes[2] - 1) * 2) + Convert.ToInt32(lignes[3] - 1);
                            List<Phase> phases = iEcran == 1 ? _firstWallPhases : _secondWallPhases;
                            // Text rows are self-contained, so rows for console phases or unknown
                            // phases are simply not applied.
                            if (iPhase < phases.Count && !phases[iPhase].EcranConsole)
                            {
                                LigneResultatsELU ligneActuelle = phases[iPhase].ResultatsELU.LignesResultats[iLigne];
                                K0Tools.Setok021LineToResultat(lignes, ligneActuelle);
                            }
                        }
                    }
                }
            }
            return true;
        }

        #endregion

        #region ok023

        /// <summary>
        /// Loads the ULS abutment resultants and ratios from file.ok023. Always returns true when
        /// it does not throw.
        /// </summary>
        private bool ChargeResultatsok023(ZipArchive zip1)
        {
            using (MemoryStream ms = zip1.GetEntry("file.ok023").OpenStream())
            {
                if (_estBinaire)
                {
                    using (BinaryReader br = new BinaryReader(ms))
                    {
                        while (br.BaseStream.Position < br.BaseStream.Length)
                        {
                            // Record layout: two shorts, then six doubles, read in the order they
                            // are assigned below.
                            short iPhase = br.ReadInt16();
                            short iEcran = br.ReadInt16();
                            List<Phase> phases = iEcran == 1 ? _firstWallPhases : _secondWallPhases;
                            if (iPhase < phases.Count)
                            {
                                Phase phase = phases[iPhase];
                                phase.ResultatsELU.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value = br.ReadDouble();
                                phase.ResultatsELU.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value = br.ReadDouble();
                                phase.ResultatsELU.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value = br.ReadDouble();
                                phase.ResultatsELU.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value = br.ReadDouble();
                                phase.ResultatsELU.RapportButeesCaracteristiquesGauche.Value = br.ReadDouble();
                                phase.ResultatsELU.RapportButeesCaracteristiquesDroite.Value = br.ReadDouble();
                                phase.ResultatsELU.ActualiseCoteButee(phase);
                            }
                            else
                            {
                                // Same end-of-stream stop on an out-of-range phase as in ok021.
                                br.BaseStream.Seek(0, SeekOrigin.End);
                            }
                        }
                    }
                }
                else
                {
                    using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                    {
                        while (!sr.EndOfStream)
                        {
                            double[] arrInfos = K0Tools.GetNextArrayFromStreamReader(sr);
                            int iPhase = (int)arrInfos[0];
                            int iEcran = (int)arrInfos[1];
                            List<Phase> phases = iEcran == 1 ? _firstWallPhases : _secondWallPhases;
                            if (iPhase >= phases.Count)
                            {
                                continue;
                            }
                            Phase iP = phases[iPhase];
                            K0Tools.Setok023LineToResultat(arrInfos, iP.ResultatsELU);
                        }
                    }
                }
            }
            return true;
        }

        #endregion ok023

        #region ok025
        /// <summary>
        /// Loads ULS anchor forces from the archive entry named file.ok065, using the same parsing
        /// helpers as ok015. Always returns true when it does not throw.
        /// </summary>
        private bool ChargeResultatsok025(ZipArchive zip1)
        {
            using (MemoryStream ms = zip1.GetEntry("file.ok065").OpenStream())
            {
                ProjectAnchorData anchorData = new ProjectAnchorData(_project);
                if (_estBinaire)
                {
                    using (BinaryReader br = new BinaryReader(ms))
                    {
                        for (int iPhase = 1; iPhase < _firstWallPhases.Count; iPhase++)
                        {
                            // Target dictionaries are the ULS ones, so ResultatsELU must already
                            // exist for every phase from 1 upward.
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> firstWallList = _firstWallPhases[iPhase].ResultatsELU.ResultatsEffortsAncrages;
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> secondWallList = _isDoubleWall ? _secondWallPhases[iPhase].ResultatsELU.ResultatsEffortsAncrages : null;
                            K0Tools.ReadBinaryPhaseok1525(br, _project, firstWallList, secondWallList, iPhase);
                        }
                    }
                }
                else
                {
                    ms.Position = 0;
                    using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                    {
                        while (!sr.EndOfStream)
                        {
                            double[] lignes = K0Tools.GetNextArrayFromStreamReader(sr);
                            int iPhase = Convert.ToInt32(lignes[0]);
                            int iEcran = Convert.ToInt32(lignes[1]);
                            if (iPhase >= _firstWallPhases.Count)
                            {
                                continue;
                            }
                            Tuple<KReaAction, ResultatsEffortsAncrage> result = K0Tools.GetResultatAncrageFromok015Line(lignes, anchorData);
                            // Only wall code 4 is shared between both walls here; code 7 falls to
                            // the owning phasage.
                            if (iEcran == 4)
                            {
                                _firstWallPhases[iPhase].ResultatsELU.ResultatsEffortsAncrages.Add(result.Item1, result.Item2);
                                _secondWallPhases[iPhase].ResultatsELU.ResultatsEffortsAncrages.Add(result.Item1, result.Item2);
                            }
                            else
                            {
                                result.Item1.ParentPhase.ParentPhasage.GetPhasesOrderedByBranchHierarchy()[iPhase].ResultatsELU.ResultatsEffortsAncrages.Add(result.Item1, result.Item2);
                            }
                        }
                    }
                }
            }
            return true;
        }
        #endregion
        #region ELU

        /// <summary>
        /// Reads one binary ok061 block per phase from 1 upward, with wall 2 after wall 1. Each
        /// block receives the phase's SLS CoteButee, so the SLS results must be loaded first.
        /// </summary>
        private void Read061Binary(ZipArchive zip1, int nbPhases)
        {
            using (MemoryStream msOpened = zip1.GetEntry("file.ok061").OpenStream())
            {
                using (BinaryReader br = new BinaryReader(msOpened))
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase phase = _firstWallPhases[iPhase];
                        K0Tools.ChargeResultatsELU_ChargeTableauxok061(br, phase, GetOrInitULSResults(phase), phase.ResultatsELS.CoteButee, 1, phase.IndexInOrderedPhaseList);
                        // Si on a un deuxième rideau on le charge à la suite du 1
                        if (_isDoubleWall)
                        {
                            phase = _secondWallPhases[iPhase];
                            K0Tools.ChargeResultatsELU_ChargeTableauxok061(br, phase, GetOrInitULSResults(phase), phase.ResultatsELS.CoteButee, 2, phase.IndexInOrderedPhaseList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same traversal for file.ok071; the helper receives the wall number and the phase's
        /// position.
        /// </summary>
        private void Read071Binary(ZipArchive zip1, int nbPhases)
        {
            using (MemoryStream msOpened = zip1.GetEntry("file.ok071").OpenStream())
            {
                using (BinaryReader br = new BinaryReader(msOpened))
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase phase = _firstWallPhases[iPhase];
                        K0Tools.ChargeResultatsELU_ChargeTableauxok071(br, phase, GetOrInitULSResults(phase), 1, phase.IndexInOrderedPhaseList);

                        // Si on a un deuxième rideau on le charge à la suite du 1
                        if (_isDoubleWall)
                        {
                            phase = _secondWallPhases[iPhase];
                            K0Tools.ChargeResultatsELU_ChargeTableauxok071(br, phase, GetOrInitULSResults(phase), 2, phase.IndexInOrderedPhaseList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same traversal for file.ok081, with wall-2 blocks interleaved after wall 1 in each
        /// phase.
        /// </summary>
        private void Read081Binary(ZipArchive zip1, int nbPhases)
        {
            using (MemoryStream msOpened = zip1.GetEntry("file.ok081").OpenStream())
            {
                using (BinaryReader br = new BinaryReader(msOpened))
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase phase = _firstWallPhases[iPhase];
                        K0Tools.ChargeResultatsELU_ChargeTableauxok081(br, phase, GetOrInitULSResults(phase), 1, phase.IndexInOrderedPhaseList);
                        // Si on a un deuxième rideau on le charge à la suite du 1
                        if (_isDoubleWall)
                        {
                            phase = _secondWallPhases[iPhase];
                            K0Tools.ChargeResultatsELU_ChargeTableauxok081(br, phase, GetOrInitULSResults(phase), 2, phase.IndexInOrderedPhaseList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The text readers consume a fixed number of lines per phase even when they skip the data,
        /// which keeps the reader aligned on the next phase.
        /// </summary>
        private void Read061Ascii(ZipArchive zip1, int nbPhases)
        {
            using (MemoryStream ms = zip1.GetEntry("file.ok061").OpenStream())
            {
                using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase phase = _firstWallPhases[iPhase];
                        this.ChargeResultatsELU_ChargeTableauxok061(sr, phase);
                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            phase = _secondWallPhases[iPhase];
                            this.ChargeResultatsELU_ChargeTableauxok061(sr, phase);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text traversal of file.ok071: four lines per phase and wall, read or skipped by
        /// ChargeResultatsELU_ChargeTableauxok071.
        /// </summary>
        private void Read071Ascii(ZipArchive zip1, int nbPhases)
        {
            using (MemoryStream ms = zip1.GetEntry("file.ok071").OpenStream())
            {
                using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase phase = _firstWallPhases[iPhase];
                        this.ChargeResultatsELU_ChargeTableauxok071(sr, phase);
                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            phase = _secondWallPhases[iPhase];
                            this.ChargeResultatsELU_ChargeTableauxok071(sr, phase);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text traversal of file.ok081: four lines per phase and wall, read or skipped by
        /// ChargeResultatsELU_ChargeTableauxok081.
        /// </summary>
        private void Read081Ascii(ZipArchive zip1, int nbPhases)
        {
            using (MemoryStream ms = zip1.GetEntry("file.ok081").OpenStream())
            {
                using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase phase = _firstWallPhases[iPhase];
                        this.ChargeResultatsELU_ChargeTableauxok081(sr, phase);
                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            phase = _secondWallPhases[iPhase];
                            this.ChargeResultatsELU_ChargeTableauxok081(sr, phase);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Reads ok061, ok081, then ok071 in a fixed order. The ok071 text reader consults
        /// VerifDefButMEL.MethodeDReussie on MEL results. Always returns true when it does not
        /// throw.
        /// </summary>
        private bool ChargeResultatsSyntheseELU(ZipArchive zip1)
        {
            int nbPhase = _firstWallPhases.Count;
            if (this._estBinaire)
            {
                Read061Binary(zip1, nbPhase);
                Read081Binary(zip1, nbPhase);
                Read071Binary(zip1, nbPhase);
            }
            else
            {
                Read061Ascii(zip1, nbPhase);
                Read081Ascii(zip1, nbPhase);
                Read071Ascii(zip1, nbPhase);
            }
            return true;
        }

        /// <summary>
        /// Loads Kranz check rows from file.okz01 into MISS-type ULS results. Binary records of
        /// other result types are skipped. Always returns true when it does not throw.
        /// </summary>
        private bool ChargeResultatsELUKRZ(ZipArchive zip1)
        {
            using (MemoryStream msOpened = zip1.GetEntry("file.okz01").OpenStream())
            {
                if (_estBinaire)
                {
                    using (BinaryReader br = new BinaryReader(msOpened))
                    {
                        while (br.BaseStream.Position < br.BaseStream.Length)
                        {
                            // Record header of four shorts: phase, wall, side selector and the
                            // number of situation records that follow.
                            int numPhase = br.ReadInt16();
                            int ecran = br.ReadInt16();
                            int x1SitNum = br.ReadInt16();
                            int nSit = br.ReadInt16();
                            if (numPhase < _firstWallPhases.Count)
                            {
                                if (nSit > 0)
                                {
                                    Phase phase = (ecran == 1 ? _firstWallPhases : _secondWallPhases)[numPhase];
                                    if (phase.ResultatsELU is ResultatsELUMISS resultats)
                                    {
                                        if (resultats.VerifBilanKranz.LignesVerifBilanKranz == null)
                                        {
                                            resultats.VerifBilanKranz.LignesVerifBilanKranz = new List<LigneVerifBilanKranz>();
                                        }
                                        // A side selector of 1 means left; any other value means
                                        // right.
                                        resultats.VerifBilanKranz.CoteMassif = x1SitNum == 1 ? EnumCoteParoi.Gauche : EnumCoteParoi.Droite;
                                        LoadKranzSituationResults(nSit, br, phase, resultats);
                                    }
                                    else
                                    {
                                        for (int iSit = 0; iSit < nSit; iSit++)
                                        {
                                            // Non-MISS results still skip their nSit situation
                                            // records, 148 bytes each, to stay aligned on the next
                                            // header.
                                            br.BaseStream.Seek(148, SeekOrigin.Current);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // An out-of-range phase ends the loop by jumping to the end of the
                                // stream.
                                br.BaseStream.Seek(0, SeekOrigin.End);
                            }
                        }
                    }
                }
                else
                {
                    ChargeResultatsEluKrzText(msOpened);
                }
            }
            return true;
        }

        /// <summary>
        /// Each text row becomes one Kranz line. Rows with fewer than 22 values, unknown phases,
        /// console phases and non-MISS results are ignored.
        /// </summary>
        private void ChargeResultatsEluKrzText(Stream ms)
        {
            using (StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1252)))
            {
                while (!sr.EndOfStream)
                {
                    double[] lignes = K0Tools.GetNextArrayFromStreamReader(sr);
                    int iPhase = (int)lignes[0];
                    int iEcran = (int)lignes[1];
                    List<Phase> phases = iEcran == 1 ? _firstWallPhases : _secondWallPhases;
                    if (lignes.Length < 22 || iPhase >= phases.Count)
                    {
                        continue;
                    }
                    Phase iP = phases[iPhase];
                    if (iP.EcranConsole || !(iP.ResultatsELU is ResultatsELUMISS resultats))
                    {
                        continue;
                    }
                    if (resultats.VerifBilanKranz.LignesVerifBilanKranz == null)
                    {
                        resultats.VerifBilanKranz.LignesVerifBilanKranz = new List<LigneVerifBilanKranz>();
                    }
                    resultats.VerifBilanKranz.CoteMassif = lignes[2] == 1 ? EnumCoteParoi.Gauche : EnumCoteParoi.Droite;
                    LigneVerifBilanKranz ligneActuelle = new LigneVerifBilanKranz();
                    K0Tools.ChargeResultatsELUKRZ(ligneActuelle, lignes);
                    resultats.VerifBilanKranz.LignesVerifBilanKranz.Add(ligneActuelle);
                }
            }
        }

        /// <summary>
        /// Each situation record is a short phase number, 4 skipped bytes, then the line data.
        /// Every record is read to keep the stream aligned, but only those whose phase number
        /// equals the phase's IndexInOrderedPhaseList are kept.
        /// </summary>
        private static void LoadKranzSituationResults(int nSit, BinaryReader br, Phase phase, ResultatsELUMISS resultats)
        {
            for (int iSit = 0; iSit < nSit; iSit++)
            {
                short numPhaseKrz = br.ReadInt16();
                br.BaseStream.Seek(4, SeekOrigin.Current);
                LigneVerifBilanKranz ligneActuelle = new LigneVerifBilanKranz();
                K0Tools.ReadBinaryLineELUKRZ(br, ligneActuelle, -1);
                if (numPhaseKrz == phase.IndexInOrderedPhaseList)
                {
                    resultats.VerifBilanKranz.LignesVerifBilanKranz.Add(ligneActuelle);
                }
            }
        }

        /// <summary>
        /// Two text lines per phase. Console phases skip both lines, and only MISS-type results are
        /// filled.
        /// </summary>
        private void ChargeResultatsELU_ChargeTableauxok061(StreamReader sr, Phase iPhase)
        {
            int nbLigneAsciiOk061 = 2;
            if (iPhase.EcranConsole)
            {
                K0Tools.SkipLineOnStreamReader(sr, nbLigneAsciiOk061);
                return;
            }
            double[] infos = K0Tools.GetNextArrayFromStreamReader(sr);
            double[] result = K0Tools.GetNextArrayFromStreamReader(sr);
            ResultatsELU resultELU = GetOrInitULSResults(iPhase);
            if (resultELU is ResultatsELUMISS resultats)
            {
                // The ULS abutment side is taken from the SLS results of the same phase.
                resultats.CoteButee = iPhase.ResultatsELS.CoteButee;
                K0Tools.Setok061LineToResultat(infos, result, resultats);
            }

        }

        /// <summary>
        /// Reads four text lines per phase. Data is applied only for console phases where method D
        /// has not succeeded; all other phases just skip the four lines.
        /// </summary>
        private void ChargeResultatsELU_ChargeTableauxok071(StreamReader sr, Phase iPhase)
        {
            int nbLigneAsciiOk071 = 4;
            ActionCoefficientMEL amel = ActionHelper.GetActionMEL(iPhase);
            ResultatsELU resultELU = GetOrInitULSResults(iPhase);
            bool isMethodDReussie = amel != null && amel.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.MethodeD;
            if (isMethodDReussie && resultELU is ResultatsELUMEL)
            {
                // When method D is configured, the success flag on the MEL results decides whether
                // the lines are skipped.
                isMethodDReussie = ((ResultatsELUMEL)resultELU).VerifDefButMEL.MethodeDReussie;
            }
            if (isMethodDReussie || !iPhase.EcranConsole)
            {
                K0Tools.SkipLineOnStreamReader(sr, nbLigneAsciiOk071);
                return;

            }
            double[] infosOk071L1 = K0Tools.GetNextArrayFromStreamReader(sr);
            double[] inputsOk071 = K0Tools.GetNextArrayFromStreamReader(sr);
            double[] valuesOk071 = K0Tools.GetNextArrayFromStreamReader(sr);
            double[] mbmbOk071Dsr = K0Tools.GetNextArrayFromStreamReader(sr);
            // The cast relies on console phases having MEL results, which is what
            // GetOrInitULSResults creates for them.
            K0Tools.Setok071LineToResultat(inputsOk071, valuesOk071, mbmbOk071Dsr, (ResultatsELUMEL)resultELU);
        }

        /// <summary>
        /// Reads four text lines per phase, applied only for console phases with method D
        /// configured; its success is not checked here, unlike ok071.
        /// </summary>
        private void ChargeResultatsELU_ChargeTableauxok081(StreamReader sr, Phase iPhase)
        {
            ActionCoefficientMEL amel = ActionHelper.GetActionMEL(iPhase);
            bool isMethodDActive = amel != null && amel.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.MethodeD;
            if (!iPhase.EcranConsole || !isMethodDActive)
            {
                K0Tools.SkipLineOnStreamReader(sr, 4); // on a 4 lignes de commentaires en ascii avant les données
                return;

            }
            ResultatsELUMEL resultats = (ResultatsELUMEL)GetOrInitULSResults(iPhase);
            double[] infosOk081L1 = K0Tools.GetNextArrayFromStreamReader(sr);
            double[] k0K0WOk081 = K0Tools.GetNextArrayFromStreamReader(sr);
            double[] valuesOk081 = K0Tools.GetNextArrayFromStreamReader(sr);
            double[] infosOk081L4 = K0Tools.GetNextArrayFromStreamReader(sr);
            K0Tools.Setok081LineToResultat(infosOk081L1, k0K0WOk081, valuesOk081, infosOk081L4, resultats);

        }

        /// <summary>
        /// Binary mode only: loads each phase's ULS data, with wall 2 after wall 1. Always returns
        /// true when it does not throw.
        /// </summary>
        private bool ChargeResultatsElu(ZipArchive zip1)
        {
            if (_estBinaire)
            {
                // A l'intérieur d'une phase on a (x2) : 
                // 1 - Rideau 1 S
                // 1 - Rideau 1 EL
                // 2 - Rideau 2 S
                // 2 - Rideau 2 EL
                for (int x1Phase = 1; x1Phase < _firstWallPhases.Count; x1Phase++)
                {
                    ChargeResultatsEluPhase(zip1, x1Phase, 1, _isDoubleWall);

                    // Si on a un deuxième rideau on le charge à la suite du 1
                    if (_isDoubleWall)
                    {
                        ChargeResultatsEluPhase(zip1, x1Phase, 2, true);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Loads one phase and wall of binary ULS data through
        /// K0Tools.ChargeBinaryResultatsELUPhase.
        /// </summary>
        private void ChargeResultatsEluPhase(ZipArchive zip1, int numPhase, int numEcran, bool isDoubleWall)
        {
            // Recuperation de la phase concernée
            Phase phase = numEcran == 1 ? _firstWallPhases[numPhase] : _secondWallPhases[numPhase];

            ResultatsELU resultats = GetOrInitULSResults(phase);
            bool isMethodDActive = false;

            // Cas du calcul de MEL, si la méthode D est active en résultat on passe des données vides (le calcul est remplacé par la méthode D)
            if (phase.EcranConsole)
            {
                ActionCoefficientMEL amel = ActionHelper.GetActionMEL(phase);
                ResultatsELUMEL resultatsMel = (ResultatsELUMEL)resultats;
                // Method D counts as active only if it is configured and VerifDefButMEL reports
                // success; the flag is passed to the loader.
                isMethodDActive = amel != null && amel.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.MethodeD && resultatsMel.VerifDefButMEL.MethodeDReussie;
            }
            K0Tools.ChargeBinaryResultatsELUPhase(zip1, numPhase, numEcran, resultats, phase.EcranConsole, isMethodDActive, isDoubleWall, phase.IsMelWithSsimResult());
        }


        /// <summary>
        /// Runs in parallel over the phases, skipping the one at position 0, and refreshes the
        /// min/max and design-value extremes of each ULS result present.
        /// </summary>
        private static void ChargeResultatsEluCalculMinMax(DonneesProjet donneesProjet)
        {
            Parallel.ForEach(donneesProjet.Phasage.GetPhasesOrderedByBranchHierarchy(), iPhase =>
            {
                if (iPhase.IndexInOrderedPhaseList > 0)
                {
                    iPhase.ResultatsELU?.CalculeMinMax();
                    iPhase.ResultatsELU?.UpdateMinMaxValeurCalcul();
                }
            });
        }

        /// <summary>
        /// Creates ULS results on first use: MEL results for console phases, MISS results for all
        /// other phases. An existing object is returned unchanged, whatever its type.
        /// </summary>
        private static ResultatsELU GetOrInitULSResults(Phase phase)
        {
            ResultatsELU resultELU = phase.ResultatsELU;
            if (resultELU == null)
            {
                if (phase.EcranConsole)
                {
                    phase.ResultatsELU = new ResultatsELUMEL();
                }
                else
                {
                    phase.ResultatsELU = new ResultatsELUMISS();
                }
                resultELU = phase.ResultatsELU;
            }
            return resultELU;
        }
        #endregion ELU

    }
}
