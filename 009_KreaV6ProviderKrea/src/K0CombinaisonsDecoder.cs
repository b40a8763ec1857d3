/*
 * Loads the load-combination results of one mother phase from the project's zipped result file. It
 * fills a ResultatsCombinaisons with one ELS entry, and optionally one ELU entry, for each
 * combination phase number, on screen 1 and, in DoubleEcran projects, on screen 2.
 * ChargeResultatsCombinaisons opens the archive once and runs the ELS loaders, then the ELU
 * loaders, then the iteration log. The ELS table loader must run first: it probes file.ok011 to
 * decide whether the result entries are binary or text, and stores that in _estBinaire for every
 * later loader. In text mode, most loaders find the target entry by counting phase changes in the
 * file rows.
 */
using QuaviFen;
using QuaviFen.Actions;
using QuaviFen.CasDeCharges;
using QuaviFen.Resultats;
using QuaviFen.Serialization;
using System.IO.Compression;
using System.Text;
using SydeNo.Compression;

namespace KreaV6Provider.Krea
{
    /// <summary>
    /// Built only through GetNewInstance. An instance keeps the two wall phase lists and the
    /// binary/text flag between calls, so the flag from the last ok011 probe stays in force until
    /// the next load.
    /// </summary>
    internal class K0CombinaisonsDecoder : ICombinaisonsDecoder
    {
        /// <summary>
        /// Source of options, result file path and phase data. Every loader reads the project type
        /// from it again rather than from _isDoubleWall.
        /// </summary>
        Project _project;

        /// <summary>
        /// Only read in the constructor, to decide whether _secondWallPhases is built.
        /// </summary>
        bool _isDoubleWall;
        /// <summary>
        /// Phases of DonneesProjet1 in branch-hierarchy order. Loaders index it with the mother
        /// phase's IndexInOrderedPhaseList, so that index must be valid for this list.
        /// </summary>
        List<QuaviFen.Phase> _firstWallPhases;
        /// <summary>
        /// Same ordering for DonneesProjet2. It stays null unless the project is DoubleEcran, so
        /// only screen-2 code paths may index it.
        /// </summary>
        List<QuaviFen.Phase> _secondWallPhases;

        /// <summary>
        /// Set by ChargeResultatsCombinaisonsTableauxELS and read by every later loader to choose
        /// between BinaryReader and text parsing. It is meaningless before the first ELS table
        /// load.
        /// </summary>
        bool _estBinaire = false;

        /// <summary>
        /// Factory for the private constructor. Each call builds fresh phase lists from the
        /// project's current phasing.
        /// </summary>
        public static K0CombinaisonsDecoder GetNewInstance(Project projet)
        {
            return new K0CombinaisonsDecoder(projet);
        }

        private K0CombinaisonsDecoder(Project projet)
        {
            _project = projet;
            // DoubleEcran is the only project type treated as having two walls here.
            _isDoubleWall = _project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran;
            // The ordered lists are taken once at construction. Later changes to the phasing are
            // not seen by this instance.
            _firstWallPhases = _project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
            // The ternary leaves the list null for any single-wall project type.
            _secondWallPhases = _isDoubleWall == true ? _project.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy() : null;
        }

        /// <summary>
        /// Returns an empty result, with only ResultatEcran1 created, when load combinations are
        /// disabled. Otherwise it loads every requested combination of the phase, then builds the
        /// envelope across them.
        /// </summary>
        public ResultatsCombinaisons GetResultatsCombinaisonsForPhase(QuaviFen.Phase phase)
        {
            ResultatsCombinaisons result = new ResultatsCombinaisons();
            result.ResultatEcran1 = new ResultatsCombinaisonsEcran();

            // This check gates the whole load. When it fails, no archive access happens at all.
            if (_project.ProjectOptions.CombinaisonsDeCharges.IsEnabled == true)
            {
                TableauCombinaisons combs = _project.ProjectOptions.CombinaisonsDeCharges;

                // The requested combinations are looked up by the phase's position in the ordered
                // phase list, not by its displayed number.
                List<Combinaison> combinaisonsDemandeesForPhase = combs.GetCombinaisonsDemandeesForPhase(phase.IndexInOrderedPhaseList);

                List<int> listePhasesCombinaisons = new List<int>();
                // Each combination is turned into the official phase number used in the result
                // files. List position i is the result entry index i in every loader. For example,
                // combinations A and B mapping to 12 and 15 give [12, 15], so rows of phase 15 go
                // to entry 1.
                foreach (Combinaison comb in combinaisonsDemandeesForPhase)
                {
                    listePhasesCombinaisons.Add(combs.GetNumeroPhaseCombinaison(phase.IndexInOrderedPhaseList, comb));
                }

                // Fills both ELS and ELU entries before the envelope is computed. CalculeEnveloppe
                // then sees complete per-combination data.
                ChargeResultatsCombinaisons(result, phase, listePhasesCombinaisons);
                // Run only on the multi-combination path. The single-combination method below
                // returns its entries without an envelope.
                result.CalculeEnveloppe();
            }
            return result;
        }

        /// <summary>
        /// Loads a single combination of the phase. It skips the IsEnabled check and the envelope,
        /// and leaves ResultatEcran1 as the constructor of ResultatsCombinaisons provides it.
        /// </summary>
        public ResultatsCombinaisons GetResultatsCombinaisonForPhase(QuaviFen.Phase phase, Combinaison combinaison)
        {
            ResultatsCombinaisons result = new ResultatsCombinaisons();

            TableauCombinaisons combs = _project.ProjectOptions.CombinaisonsDeCharges;

            List<int> listePhasesCombinaisons = new List<int>();
            // The list has one element, so every loader targets entry index 0.
            listePhasesCombinaisons.Add(combs.GetNumeroPhaseCombinaison(phase.IndexInOrderedPhaseList, combinaison));

            ChargeResultatsCombinaisons(result, phase, listePhasesCombinaisons);
            return result;
        }


        /// <summary>
        /// Charge les résultats des combinaisons pour une phase particulière mais listePhaseCombinaisons n'est pas un simple numéro de phase ; listePhaseCombinaisons fonctionne comme un tableau avec initiale à 0 (ex : 0-1-2-3-4-5)
        /// chaque valeur est le numéro 'officiel' de la phase de la combinaison avec qui on filtre .
        /// </summary>
        /// <param name="result"></param>
        /// <param name="phaseMere"></param>
        /// <param name="listePhasesCombinaisons"></param>
        void ChargeResultatsCombinaisons(ResultatsCombinaisons result, QuaviFen.Phase phaseMere, List<int> listePhasesCombinaisons)
        {
            // The archive is opened once and shared by all loaders. Each loader opens and disposes
            // its own entry stream inside this using block.
            using (ZipArchive zip1 = ZipFile.OpenRead(_project.GetResultFilePath()))
            {
                // Must precede the ELU and log loaders. It sets _estBinaire and creates the
                // ResultatsELS entries that the later loaders index.
                ChargeResultatsCombinaisonsELS(zip1, result, listePhasesCombinaisons);

                // ELU entries are created only here. Without this option, ResultatsELU lists stay
                // as constructed.
                if (_project.ProjectOptions.EffectuerVerificationsELU == true)
                {
                    ChargeResultatsCombinaisonsELU(zip1, result, phaseMere, listePhasesCombinaisons);
                }

                // Runs last because it writes iteration counts and convergence flags into ELS and
                // ELU entries that must already exist.
                ChargeResultatsLogInfos(zip1, result, listePhasesCombinaisons);
            }
        }

        /// <summary>
        /// The three ELS loaders run in a fixed order. The table loader creates the entries and
        /// detects the format; the synthesis and anchorage loaders only fill entries already
        /// created.
        /// </summary>
        void ChargeResultatsCombinaisonsELS(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            //file.ok011
            ChargeResultatsCombinaisonsTableauxELS(zip1, result, listePhasesCombinaisons);

            //file.ok013
            ChargeResultatsCombinaisonsSyntheseELS(zip1, result, listePhasesCombinaisons);

            //file.ok015
            ChargeResultatsCombinaisonsAncragesELS(zip1, result, listePhasesCombinaisons);

            // Min/max are computed only after all three ELS entries have been read, so they cover
            // the complete rows.
            foreach (ResultatsELS equi in result.ResultatEcran1.ResultatsELS)
            {
                equi.CalculeMinMax();
            }
            // Screen 2 entries exist only for DoubleEcran projects, hence the same condition
            // before visiting them.
            if (_project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran)
            {
                foreach (ResultatsELS equi in result.ResultatEcran2.ResultatsELS)
                {
                    equi.CalculeMinMax();
                }
            }
        }

        /// <summary>
        /// Reads file.info, always as text. Column 0 selects ELS (1) or ELU (other values), column
        /// 1 is the phase number and column 2 the iteration count. Only phases found in
        /// listePhasesCombinaisons are kept.
        /// </summary>
        void ChargeResultatsLogInfos(ZipArchive zip1, ResultatsCombinaisons resultComb, List<int> listePhasesCombinaisons)
        {
            using (MemoryStream fichStreamP = zip1.GetEntry("file.info").OpenStream())
            using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
            {
                // Result entry index of the current row. It comes from the phase's position in
                // listePhasesCombinaisons, not from row order.
                int iPhaseUtile = -1;

                // ELSConv and ELUConv carry convergence forward through the rows. Once one phase
                // is marked not converged, every later matching row of that kind is also marked
                // not converged. With a limit of 50 and counts 10, 60, 5, the flags become true,
                // false, false.
                bool ELSConv = true;
                bool ELUConv = true;
                
                while (!reader.EndOfStream)
                {
                    // K0Tools parses one line into doubles. Rows that yield an empty array are
                    // ignored by the Length check.
                    double[] tab = K0Tools.GetNextArrayFromStreamReader(reader);
                    if (tab.Length > 0)
                    {
                        int tabPhase = (int)tab[0];
                        int tabPhaseNumber = (int)tab[1];
                        int tabEssais = (int)tab[2];
                        //On vérifie si la phase fait partie de notre combinaison, si oui on sauvegarde.
                        if (listePhasesCombinaisons.Contains(tabPhaseNumber) == true)
                        {
                            // IndexOf returns the first position, so a phase number listed twice
                            // always maps to its first entry.
                            iPhaseUtile = listePhasesCombinaisons.IndexOf(tabPhaseNumber);
                            // ELS rows set the iteration count directly. The last ELS row seen for
                            // a phase wins.
                            if(tabPhase == 1) // on est dans la partie ELS
                            {
                                resultComb.ResultatEcran1.ResultatsELS[iPhaseUtile].NbIterations = tabEssais;
                                // Convergence needs a count strictly below NbIterationParPhase. A
                                // count equal to the limit counts as not converged.
                                resultComb.ResultatEcran1.ResultatsELS[iPhaseUtile].AConverge = ELSConv == true && tabEssais < _project.ProjectOptions.NbIterationParPhase.Value;
                                ELSConv = resultComb.ResultatEcran1.ResultatsELS[iPhaseUtile].AConverge;
                            }
                            else // là echo on est dans la partie ELU
                            {
                                // ELU rows keep the largest iteration count seen for the phase, so
                                // several ELU rows for one phase take their maximum.
                                if (resultComb.ResultatEcran1.ResultatsELU[iPhaseUtile].NbIterations < tabEssais)
                                    resultComb.ResultatEcran1.ResultatsELU[iPhaseUtile].NbIterations = tabEssais;
                                // ELU rows also re-evaluate the ELS flag from the stored ELS
                                // count. An ELS failure on an earlier phase therefore still
                                // propagates through phases that only have ELU rows.
                                resultComb.ResultatEcran1.ResultatsELS[iPhaseUtile].AConverge = ELSConv == true && resultComb.ResultatEcran1.ResultatsELS[iPhaseUtile].NbIterations < _project.ProjectOptions.NbIterationParPhase.Value;
                                ELSConv = resultComb.ResultatEcran1.ResultatsELS[iPhaseUtile].AConverge;
                                // The ELU flag uses the maximum count accumulated so far and its
                                // own chain, ELUConv, independent of the ELS chain.
                                resultComb.ResultatEcran1.ResultatsELU[iPhaseUtile].AConverge = ELUConv == true && resultComb.ResultatEcran1.ResultatsELU[iPhaseUtile].NbIterations < _project.ProjectOptions.NbIterationParPhase.Value;
                                ELUConv = resultComb.ResultatEcran1.ResultatsELU[iPhaseUtile].AConverge;
                            }
                            //Pour les doubles parois, on duplique le résultat du premier écran sur le second.
                            if (_project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran)
                            {
                                // Screen 2 copies the screen-1 values of the same index. Its own
                                // iteration data is not read from file.info.
                                resultComb.ResultatEcran2.ResultatsELS[iPhaseUtile].NbIterations = resultComb.ResultatEcran1.ResultatsELS[iPhaseUtile].NbIterations;
                                resultComb.ResultatEcran2.ResultatsELS[iPhaseUtile].AConverge = resultComb.ResultatEcran1.ResultatsELS[iPhaseUtile].AConverge;
                                if (_project.ProjectOptions.EffectuerVerificationsELU == true)
                                {
                                    resultComb.ResultatEcran2.ResultatsELU[iPhaseUtile].NbIterations = resultComb.ResultatEcran1.ResultatsELU[iPhaseUtile].NbIterations;
                                    resultComb.ResultatEcran2.ResultatsELU[iPhaseUtile].AConverge = resultComb.ResultatEcran1.ResultatsELU[iPhaseUtile].AConverge;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one ELU entry per combination phase, then runs the ELU loaders in a fixed order,
        /// and finishes with min/max updates. The entry type depends on whether the wall of the
        /// mother phase is a console wall: ResultatsELUMEL for console walls, ResultatsELUMISS
        /// otherwise.
        /// </summary>
        void ChargeResultatsCombinaisonsELU(ZipArchive zip1, ResultatsCombinaisons result, QuaviFen.Phase phase, List<int> listePhasesCombinaisons)
        {
            // Entries are appended, so index i matches position i of listePhasesCombinaisons only
            // if the lists start empty.
            for(int i = 0; i < listePhasesCombinaisons.Count; i++)
            {
                // The type is chosen from the mother phase, not from each combination phase. Every
                // entry of one screen therefore has the same concrete type, which the later casts
                // to ResultatsELUMEL or ResultatsELUMISS rely on.
                if (_firstWallPhases[phase.IndexInOrderedPhaseList].EcranConsole == true)
                    result.ResultatEcran1.ResultatsELU.Add(new ResultatsELUMEL());
                else
                    result.ResultatEcran1.ResultatsELU.Add(new ResultatsELUMISS());

                // The second wall may have a different console setting, so screen 2 entries can be
                // of another type than screen 1 entries.
                if (_project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran)
                {
                    if (_secondWallPhases[phase.IndexInOrderedPhaseList].EcranConsole == true)
                        result.ResultatEcran2.ResultatsELU.Add(new ResultatsELUMEL());
                    else
                        result.ResultatEcran2.ResultatsELU.Add(new ResultatsELUMISS());
                }
            }

            //file.ok061
            //file.ok081
            //file.ok071
            ChargeResultatsCombinaisonsSyntheseELU(zip1, result, listePhasesCombinaisons, phase);

            //file.ok062
            //file.ok072
            //file.ok082
            ChargeResultatsCombinaisonsTableauxELU(zip1, result, listePhasesCombinaisons, phase);

            //file.ok021
            ChargeResultatsCombinaisonsTableauxCaractELU(zip1, result, listePhasesCombinaisons, phase);

            //file.ok023
            ChargeResultatsCombinaisonsSyntheseCaractELU(zip1, result, listePhasesCombinaisons, phase);

            // Anchorage forces and the KRZ check are read only when the mother phase has an
            // anchored wall. Otherwise ok065 and okz01 are not opened.
            if (phase.EcranAncre == true)
            {
                //file.ok065
                ChargeResultatsCombinaisonsAncragesELU(zip1, result, listePhasesCombinaisons);

                //file.okz01
                ChargeResultatsCombinaisonsELUKRZ(zip1, result, listePhasesCombinaisons);
            }

            // UpdateMinMaxValeurCalcul runs after CalculeMinMax on each entry. It sees the min/max
            // of the loaded rows.
            foreach (ResultatsELU equi in result.ResultatEcran1.ResultatsELU)
            {
                equi.CalculeMinMax();
                equi.UpdateMinMaxValeurCalcul();
            }

            // Screen 2 entries exist only in DoubleEcran projects.
            if (_project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran)
            {
                foreach (ResultatsELU equi in result.ResultatEcran2.ResultatsELU)
                {
                    equi.CalculeMinMax();
                    equi.UpdateMinMaxValeurCalcul();
                }
            }
        }

        /// <summary>
        /// Fills the ELU result rows. In binary mode the entries are walked in list order with one
        /// call per screen. In text mode one entry is picked from the wall type of the mother phase
        /// and its rows are appended.
        /// </summary>
        void ChargeResultatsCombinaisonsTableauxELU(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phaseMere)
        {
            // In both modes the ELU entries created up front are filled in place.
            if (_estBinaire == true)
            {
                // Passed down to K0Tools, which receives the double-wall state for each binary
                // phase read.
                bool isDouble = _project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran;

                int index = -1;
                // index follows list position, so screen 1 and screen 2 calls for the same
                // combination phase use the same entry index.
                foreach (int numeroPhasePourCombinaison in listePhasesCombinaisons)
                {
                    index++;
                    // Screen 1 is read before screen 2 for each phase.
                    ChargeResultatsELUPhase(zip1, result.ResultatEcran1.ResultatsELU[index], phaseMere, numeroPhasePourCombinaison, 1, isDouble);
                    if (isDouble == true)
                    {
                        ChargeResultatsELUPhase(zip1, result.ResultatEcran2.ResultatsELU[index], phaseMere, numeroPhasePourCombinaison, 2, isDouble);
                    }
                }
            }
            else
            {
                string entryName;
                // Console walls read ok082 when the MEL action uses KZT and ok072 otherwise. Other
                // walls read ok062. Both console files are parsed with the same line converter
                // below.
                if (phaseMere.EcranConsole == true)
                {
                    if (ActionHelper.GetActionMEL(phaseMere).CalculMEL == ActionCoefficientMEL.EnumCalculMEL.KZT)
                    {
                        entryName = "file.ok082";
                    }
                    else
                    {
                        entryName = "file.ok072";
                    }
                }
                else
                {
                    entryName = "file.ok062";
                }
                // Only the screen-1 mother phase decides the entry name, so in text mode both
                // screens are read from one file.
                using (MemoryStream fichStreamP = zip1.GetEntry(entryName).OpenStream())
                using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
                {
                    // 0 marks "no phase yet", so the first matching row always triggers the index
                    // update.
                    int iPhaseCourantDansInfos = 0;
                    int idxElu = -1;
                    int iEcranCourantDansInfos = 0;
                    while (!reader.EndOfStream)
                    {
                        double[] tab = K0Tools.GetNextArrayFromStreamReader(reader);
                        // Lines with two or fewer values carry no result row and are skipped.
                        if (tab.Count() > 2)
                        {
                            int tabPhaseInt = Convert.ToInt32(tab[0]);
                            int tabEcran = Convert.ToInt32(tab[1]);
                            if (listePhasesCombinaisons.Contains(tabPhaseInt))
                            {
                                // Screen numbers other than 1 fall through to screen 2.
                                List<ResultatsELU> resultatElu = tabEcran == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU;

                                // Same rule as the ELS table: the target entry changes on a phase
                                // change or when the same phase switches to screen 2.
                                if (tabPhaseInt != iPhaseCourantDansInfos || (iEcranCourantDansInfos != tabEcran && tabEcran == 2))
                                {
                                    iPhaseCourantDansInfos = tabPhaseInt;
                                    // The entry index comes from the list position, unlike most
                                    // text loaders here, which count phase changes.
                                    idxElu = listePhasesCombinaisons.IndexOf(tabPhaseInt);
                                    iEcranCourantDansInfos = tabEcran;
                                }

                                // The row parser follows the mother phase's console setting,
                                // matching the file chosen above.
                                if (phaseMere.EcranConsole == true)
                                {
                                    //ok0782
                                    resultatElu[idxElu].LignesResultats.Add(K0Tools.Getok0782LineToResultat(tab));
                                }
                                else
                                {
                                    //ok062
                                    resultatElu[idxElu].LignesResultats.Add(K0Tools.Getok062LineToResultat(tab));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads one phase and one screen of binary ELU rows into an existing entry. The phase data
        /// comes from the wall that matches numEcran, at the mother phase's ordered index.
        /// </summary>
        void ChargeResultatsELUPhase(ZipArchive zip1, ResultatsELU resultats, QuaviFen.Phase phaseMere, int numPhase, int numEcran, bool isDouble)
        {
            // numEcran 1 uses the first wall and any other value the second, which is null outside
            // DoubleEcran.
            QuaviFen.Phase phase = numEcran == 1 ? _firstWallPhases[phaseMere.IndexInOrderedPhaseList] : _secondWallPhases[phaseMere.IndexInOrderedPhaseList];
            bool isValiderButeeMEL = false;
            if (phase.EcranConsole == true)
            {
                //ElementMEL
                ActionCoefficientMEL actionMEL = ActionHelper.GetActionMEL(phase);
                ResultatsELUMEL resultatsELUMEL = (ResultatsELUMEL)resultats;
                // Enabled only for a console wall whose MEL action exists, uses KZT, and whose
                // VerifDefButMEL.MethodeDReussie is already true. That value is whatever the entry
                // holds after the synthesis loaders, which ChargeResultatsCombinaisonsELU runs
                // before this one.
                isValiderButeeMEL = actionMEL != null && actionMEL.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.KZT && resultatsELUMEL.VerifDefButMEL.MethodeDReussie == true;
            }

            // The console flag, the enabled check and whether the MEL action has a result are all
            // passed as arguments, so K0Tools decides the record layout from them.
            K0Tools.ChargeBinaryResultatsELUPhase(zip1, numPhase, numEcran, resultats, phase.EcranConsole, isValiderButeeMEL, isDouble, ActionHelper.IsMelWithSsimResult(phase));
        }

        /// <summary>
        /// Reads ok021 into ELU rows that the ELU table loader has already created. Each record
        /// addresses a row by anchorage phase and earth-pressure hypothesis, so the target
        /// LignesResultats must already contain that row.
        /// </summary>
        void ChargeResultatsCombinaisonsTableauxCaractELU(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phase)
        {
            // The binary and text branches share this stream and the phase-change counter below.
            using (MemoryStream fichStreamP = zip1.GetEntry("file.ok021").OpenStream())
            {
                // idxElu counts phase changes among matching records. Records must be grouped by
                // phase and appear in list order for the count to match the entry index.
                int iPhaseCourantDansInfos = 0;
                int idxElu = -1;

                if (_estBinaire == true)
                {
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fichStreamP))
                    {
                        //L'entête du fichier contient la première valeur. On peut l'ignorer. Mais doit s'en servir pour arriver au bon endroit.
                        reader.BaseStream.Seek(4, SeekOrigin.Begin);
                        // DoubleEcran files carry a second 4-byte header block, skipped the same
                        // way.
                        if (_project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran)
                        {
                            reader.BaseStream.Seek(4, SeekOrigin.Current);
                        }

                        // Each record is four Int16 values followed by a body that is either read
                        // or skipped.
                        while (reader.BaseStream.Position < reader.BaseStream.Length)
                        {
                            // Phase, screen, anchorage phase and hypothesis come from the record
                            // header.
                            int iPhase = reader.ReadInt16();
                            int iEcran = reader.ReadInt16();
                            int iPhaseAncrage = reader.ReadInt16();
                            int iHypothesePoussee = reader.ReadInt16();

                            if (listePhasesCombinaisons.Contains(iPhase))
                            {
                                // A change of phase moves to the next entry. Screen 2 records of
                                // the same phase keep the same idxElu.
                                if (iPhase != iPhaseCourantDansInfos)
                                {
                                    idxElu++;
                                    iPhaseCourantDansInfos = iPhase;
                                }

                                // The console check is made per record from the wall of the
                                // record's screen.
                                bool isEcranMel = iEcran == 1 ? _firstWallPhases[phase.IndexInOrderedPhaseList].EcranConsole : _secondWallPhases[phase.IndexInOrderedPhaseList].EcranConsole;
                                if (isEcranMel == false)
                                {
                                    // Two hypotheses per anchorage phase, both 1-based. For
                                    // example, anchorage phase 3 with hypothesis 2 gives (3-1)*2 +
                                    // 2-1 = 5.
                                    int indexLignesResultats = ((iPhaseAncrage - 1) * 2 + iHypothesePoussee - 1);
                                    ResultatsELU resultatsELU = iEcran == 1 ? result.ResultatEcran1.ResultatsELU[idxElu] : result.ResultatEcran2.ResultatsELU[idxElu];
                                    LigneResultatsELU ligneResultatELU = resultatsELU.LignesResultats[indexLignesResultats];

                                    K0Tools.ReadBinaryLineToResultat(reader, ligneResultatELU);
                                }
                                else
                                {
                                    // Console wall records are not read. The reader moves forward
                                    // by 316 bytes, leaving the entry unchanged.
                                    reader.BaseStream.Seek(316, SeekOrigin.Current);
                                }
                            }
                            else
                            {
                                // Records of phases outside the combination list are passed over
                                // with the same 316-byte move.
                                reader.BaseStream.Seek(316, SeekOrigin.Current);
                            }
                        }
                    }

                }
                else
                {
                    // Text rows use column 0 for phase, 1 for screen, 2 for anchorage phase and 3
                    // for hypothesis.
                    using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
                    {

                        while (!reader.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(reader);
                            // Rows are converted without a length check, so every line must have
                            // at least four values.
                            int tabPhase = Convert.ToInt32(tab[0]);
                            int tabEcran = Convert.ToInt32(tab[1]);
                            if (listePhasesCombinaisons.Contains(tabPhase))
                            {

                                if (tabPhase != iPhaseCourantDansInfos)
                                {
                                    idxElu++;
                                    iPhaseCourantDansInfos = tabPhase;
                                }
                                // Unlike the binary branch, the console check here uses the mother
                                // phase for both screens.
                                if (phase.EcranConsole == false)
                                {
                                    //ok021
                                    int indexLignesResultats = (Convert.ToInt32(tab[2] - 1) * 2 + Convert.ToInt32(tab[3] - 1));
                                    ResultatsELU resultatsELU = tabEcran == 1 ? result.ResultatEcran1.ResultatsELU[idxElu] : result.ResultatEcran2.ResultatsELU[idxElu];
                                    LigneResultatsELU ligneResultatELU = resultatsELU.LignesResultats[indexLignesResultats];

                                    K0Tools.Setok021LineToResultat(tab, ligneResultatELU);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads ok023, which holds six characteristic passive-resistance values per phase and
        /// screen. It writes them onto existing ELU entries, then updates the passive side.
        /// </summary>
        void ChargeResultatsCombinaisonsSyntheseCaractELU(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phase)
        {
            int iPhaseCourantDansInfos = 0;
            ResultatsELU resultatsELU;
            int idxResultatsELU = -1;

            // The phase-change counter idxResultatsELU is shared by the binary and text branches.
            using (MemoryStream fichStreamP = zip1.GetEntry("file.ok023").OpenStream())
            {
                if (_estBinaire == true)
                {
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fichStreamP))
                    {
                        int nombrePhases = _firstWallPhases.Count;

                        // A binary record is two Int16 values followed by six doubles.
                        while (reader.BaseStream.Position < reader.BaseStream.Length)
                        {
                            int iPhase = reader.ReadInt16();
                            int iEcran = reader.ReadInt16();

                            if (listePhasesCombinaisons.Contains(iPhase))
                            {
                                // Screen 2 records of a phase use the same index as screen 1,
                                // because only a phase change increments it.
                                List<ResultatsELU> resultatElu = iEcran == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU;
                                if (iPhase != iPhaseCourantDansInfos)
                                {
                                    idxResultatsELU++;
                                    iPhaseCourantDansInfos = iPhase;
                                }

                                // The entry must exist, so ChargeResultatsCombinaisonsELU must
                                // have created as many entries as there are distinct matching
                                // phases.
                                resultatsELU = resultatElu[idxResultatsELU];
                                resultatsELU.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value = reader.ReadDouble();
                                resultatsELU.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value = reader.ReadDouble();
                                resultatsELU.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value = reader.ReadDouble();
                                resultatsELU.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value = reader.ReadDouble();
                                resultatsELU.RapportButeesCaracteristiquesGauche.Value = reader.ReadDouble();
                                resultatsELU.RapportButeesCaracteristiquesDroite.Value = reader.ReadDouble();
                                // The passive side is recomputed from the values just read and the
                                // mother phase, after each record.
                                resultatsELU.ActualiseCoteButee(phase);
                            }
                            else
                            {
                                // Skips the six unread doubles, 6 × 8 = 48 bytes, so the next
                                // Int16 header is read in place.
                                reader.BaseStream.Seek(48, SeekOrigin.Current);
                            }
                        }
                    }
                }
                else
                {
                    using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
                    {
                        int nombrePhases = _firstWallPhases.Count;

                        while (!reader.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(reader);

                            // Text rows are converted without a length check.
                            // Setok023LineToResultat reads the rest of the columns.
                            int tabPhase = (int)tab[0];

                            if (listePhasesCombinaisons.Contains(tabPhase))
                            {
                                // Column 1 gives the screen; any value other than 1 goes to screen
                                // 2.
                                List<ResultatsELU> resultatElu = ((int)tab[1] == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU);
                                if (tabPhase != iPhaseCourantDansInfos)
                                {
                                    idxResultatsELU++;
                                    iPhaseCourantDansInfos = tabPhase;
                                }

                                resultatsELU = resultatElu[idxResultatsELU];
                                K0Tools.Setok023LineToResultat(tab, resultatsELU);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the okz01 KRZ check lines into ResultatsELUMISS entries. It sets the massif side
        /// and appends one LigneVerifBilanKranz per line. The casts require that the entries were
        /// created as ResultatsELUMISS, which ChargeResultatsCombinaisonsELU does for non-console
        /// walls.
        /// </summary>
        void ChargeResultatsCombinaisonsELUKRZ(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            int iPhaseCourantDansInfos = 0;
            int idxResultatsELU = -1;
            ResultatsELUMISS resultatsELU;

            using (MemoryStream fichStreamP = zip1.GetEntry("file.okz01").OpenStream())
            {
                if (_estBinaire == true)
                {
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fichStreamP))
                    {
                        // Each binary block is a 4-value Int16 header with phase, screen, side and
                        // line count, followed by nbLigne lines.
                        while (reader.BaseStream.Position < reader.BaseStream.Length)
                        {
                            int iPhase = reader.ReadInt16();
                            int iEcran = reader.ReadInt16();
                            int iCote = reader.ReadInt16();
                            int nbLigne = reader.ReadInt16();

                            // The entry index advances on each new matching phase, even when its
                            // block has no lines.
                            if (listePhasesCombinaisons.Contains(iPhase) && iPhase != iPhaseCourantDansInfos)
                            {
                                idxResultatsELU++;
                                iPhaseCourantDansInfos = iPhase;
                            }

                            // A header with zero lines advances the entry index but creates no
                            // list.
                            if (listePhasesCombinaisons.Contains(iPhase) && nbLigne > 0)
                            {
                                // The same index is used on both screens. The screen number in the
                                // header picks the list.
                                resultatsELU = iEcran == 1 ? (ResultatsELUMISS)result.ResultatEcran1.ResultatsELU[idxResultatsELU] : (ResultatsELUMISS)result.ResultatEcran2.ResultatsELU[idxResultatsELU];

                                if (resultatsELU.VerifBilanKranz.LignesVerifBilanKranz == null)
                                {
                                    resultatsELU.VerifBilanKranz.LignesVerifBilanKranz = new List<LigneVerifBilanKranz>();
                                }
                                // Side 1 means Droite; any other value means Gauche. The last
                                // block read for an entry sets the side.
                                resultatsELU.VerifBilanKranz.CoteMassif = iCote == 1 ? EnumCoteParoi.Droite : EnumCoteParoi.Gauche;

                                // Each line repeats a 3-value Int16 prefix. It is read to advance
                                // the reader, and ReadBinaryLineELUKRZ then reads the rest of the
                                // line.
                                for (int i = 0; i < nbLigne; i++)
                                {
                                    iPhase = reader.ReadInt16();
                                    iEcran = reader.ReadInt16();
                                    iCote = reader.ReadInt16();

                                    LigneVerifBilanKranz newLigne = new LigneVerifBilanKranz();
                                    K0Tools.ReadBinaryLineELUKRZ(reader, newLigne);
                                    resultatsELU.VerifBilanKranz.LignesVerifBilanKranz.Add(newLigne);
                                }
                            }
                            else
                            {
                                // Non-matching blocks, and matching blocks with no lines, skip
                                // nbLigne chunks of 148 bytes each. A zero count skips nothing.
                                if (nbLigne > 0)
                                {
                                    reader.BaseStream.Seek(148 * nbLigne, SeekOrigin.Current);
                                }
                            }
                        }
                    }
                }
                else
                {
                    using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!reader.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(reader);

                            // Text lines need at least 22 values. Shorter lines are ignored,
                            // whatever their phase.
                            if (tab.Count() >= 22)
                            {
                                int tabPhase = (int)tab[0];
                                if (listePhasesCombinaisons.Contains(tabPhase) == true)
                                {
                                    if (tabPhase != iPhaseCourantDansInfos)
                                    {
                                        idxResultatsELU++;
                                        iPhaseCourantDansInfos = tabPhase;
                                    }
                                    resultatsELU = ((int)tab[1] == 1 ? (ResultatsELUMISS)result.ResultatEcran1.ResultatsELU[idxResultatsELU] : (ResultatsELUMISS)result.ResultatEcran2.ResultatsELU[idxResultatsELU]);
                                    if (resultatsELU.VerifBilanKranz.LignesVerifBilanKranz == null)
                                    {
                                        resultatsELU.VerifBilanKranz.LignesVerifBilanKranz = new List<LigneVerifBilanKranz>();
                                    }
                                    // Column 2 is the side code, with the same 1 → Droite rule as
                                    // the binary branch.
                                    resultatsELU.VerifBilanKranz.CoteMassif = tab[2] == 1 ? EnumCoteParoi.Droite : EnumCoteParoi.Gauche;

                                    LigneVerifBilanKranz ligne = new LigneVerifBilanKranz();

                                    K0Tools.ChargeResultatsELUKRZ(ligne, tab);

                                    resultatsELU.VerifBilanKranz.LignesVerifBilanKranz.Add(ligne);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads ELU anchorage forces from ok065 into each entry's ResultatsEffortsAncrages. Binary
        /// mode hands each phase to K0Tools in list order. Text mode sorts each row to a screen by
        /// execution code and the owning project data.
        /// </summary>
        void ChargeResultatsCombinaisonsAncragesELU(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            using (MemoryStream fichStreamP = zip1.GetEntry("file.ok065").OpenStream())
            {
                if (_estBinaire == true)
                {
                    int index = -1;
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fichStreamP))
                    {
                        // index follows list position, pairing phase iPhase with entry index in
                        // both screens.
                        foreach (int iPhase in listePhasesCombinaisons)
                        {
                            index++;
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ecran1Dico = result.ResultatEcran1.ResultatsELU[index].ResultatsEffortsAncrages;

                            // Only SimpleEcran passes a null screen 2 dictionary; every other
                            // project type needs ResultatEcran2 to exist.
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ecran2Dico = _project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.SimpleEcran ? null : result.ResultatEcran2.ResultatsELU[index].ResultatsEffortsAncrages;

                            // The same reader is passed to every call, in list order, for both
                            // screens at once.
                            K0Tools.ReadBinaryPhaseok1525(reader, _project, ecran1Dico, ecran2Dico, iPhase);
                        }
                    }
                }
                else
                {
                    using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
                    {
                        int iPhaseCourantDansInfos = 0;
                        int idxResultatsELU = -1;
                        // Built once per load and shared by every row parse, to map file rows to
                        // project actions.
                        ProjectAnchorData datasAncrage = new ProjectAnchorData(_project);

                        while (!reader.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(reader);
                            int tabPhase = Convert.ToInt32(tab[0]);

                            if (listePhasesCombinaisons.Contains(tabPhase))
                            {

                                if (tabPhase != iPhaseCourantDansInfos)
                                {
                                    idxResultatsELU++;
                                    iPhaseCourantDansInfos = tabPhase;
                                }

                                int execution = Convert.ToInt32(tab[1]);
                                Tuple<KReaAction, ResultatsEffortsAncrage> resultat = K0Tools.GetResultatAncrageFromok015Line(tab, datasAncrage);

                                // Execution code 4 puts the same action and result in both
                                // screens' dictionaries. That requires ResultatEcran2 entries to
                                // exist.
                                if (execution == 4)
                                {
                                    result.ResultatEcran1.ResultatsELU[idxResultatsELU].ResultatsEffortsAncrages.Add(resultat.Item1, resultat.Item2);
                                    result.ResultatEcran2.ResultatsELU[idxResultatsELU].ResultatsEffortsAncrages.Add(resultat.Item1, resultat.Item2);
                                }
                                else
                                {
                                    // Other rows go to screen 1 only when the action's phase
                                    // belongs to DonneesProjet1. Anything else goes to screen 2.
                                    if ((resultat.Item1.ParentPhase.ParentPhasage.ParentDonneesProjet.Equals(_project.DonneesProjet1) == true ? 1 : 2) == 1)
                                    {
                                        result.ResultatEcran1.ResultatsELU[idxResultatsELU].ResultatsEffortsAncrages.Add(resultat.Item1, resultat.Item2);
                                    }
                                    else
                                    {
                                        result.ResultatEcran2.ResultatsELU[idxResultatsELU].ResultatsEffortsAncrages.Add(resultat.Item1, resultat.Item2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All three synthesis readers run for every ELU load, each on its own archive entry
        /// (ok061, ok081, ok071), whatever the wall type. The order fixes the state that
        /// ChargeResultatsELUPhase sees later.
        /// </summary>
        void ChargeResultatsCombinaisonsSyntheseELU(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phaseMere)
        {
            ChargeResultatsCombinaisonsSyntheseELUMISS(zip1, result, listePhasesCombinaisons, phaseMere);
            ChargeResultatsCombinaisonsSyntheseELUMELD(zip1, result, listePhasesCombinaisons, phaseMere);
            ChargeResultatsCombinaisonsSyntheseELUMELF(zip1, result, listePhasesCombinaisons, phaseMere);
        }

        /// <summary>
        /// Reads ok061 synthesis data into ResultatsELUMISS entries. Binary mode passes the passive
        /// side already computed in the matching ELS entry, so the ELS loaders must have run first.
        /// </summary>
        void ChargeResultatsCombinaisonsSyntheseELUMISS(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phaseMere)
        {
            int iPhaseCourantDansInfos = 0;
            ResultatsELU resultatsELU;
            int idxResultatsELU = -1;

            using (MemoryStream fichStreamP = zip1.GetEntry("file.ok061").OpenStream())
            {
                if (_estBinaire == true)
                {
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fichStreamP))
                    {
                        // Phases are walked in list order, screen 1 then screen 2, on one shared
                        // reader.
                        foreach (int iPhase in listePhasesCombinaisons)
                        {
                            idxResultatsELU++;

                            //ECRAN 1
                            resultatsELU = result.ResultatEcran1.ResultatsELU[idxResultatsELU];
                            // The passive side comes from the ELS entry with the same index.
                            EnumCoteParoi coteButee = result.ResultatEcran1.ResultatsELS[idxResultatsELU].CoteButee;

                            QuaviFen.Phase phase = _firstWallPhases[phaseMere.IndexInOrderedPhaseList];
                            K0Tools.ChargeResultatsELU_ChargeTableauxok061(reader, phase, resultatsELU, coteButee, 1, iPhase);

                            //ECRAN 2
                            if (_project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran)
                            {
                                phase = _secondWallPhases[phaseMere.IndexInOrderedPhaseList];
                                resultatsELU = result.ResultatEcran2.ResultatsELU[idxResultatsELU];
                                coteButee = result.ResultatEcran2.ResultatsELS[idxResultatsELU].CoteButee;
                                K0Tools.ChargeResultatsELU_ChargeTableauxok061(reader, phase, resultatsELU, coteButee, 2, iPhase);
                            }
                        }
                    }
                }
                else
                {
                    // Each text record spans two lines. Both are read before filtering, so the
                    // reader stays aligned even for skipped phases.
                    using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!reader.EndOfStream)
                        {
                            // Only the first line's columns 0 and 1 identify phase and screen.
                            double[] tab1 = K0Tools.GetNextArrayFromStreamReader(reader);
                            double[] tab2 = K0Tools.GetNextArrayFromStreamReader(reader);

                            int tabPhase = (int)tab1[0];
                            int tabEcran = (int)tab1[1];
                            if (listePhasesCombinaisons.Contains(tabPhase))
                            {
                                List<ResultatsELU> resultatElu = (tabEcran == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU);

                                if (tabPhase != iPhaseCourantDansInfos)
                                {
                                    idxResultatsELU++;
                                    iPhaseCourantDansInfos = tabPhase;
                                }

                                K0Tools.Setok061LineToResultat(tab1, tab2, (ResultatsELUMISS)resultatElu[idxResultatsELU]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads ok081 into ResultatsELUMEL entries. Binary mode calls K0Tools per phase and screen
        /// in list order. Text mode reads four-line records.
        /// </summary>
        void ChargeResultatsCombinaisonsSyntheseELUMELD(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phaseMere)
        {
            int iPhaseCourantDansInfos = 0;
            ResultatsELU resultatsELU;
            int idxResultatsELU = -1;

            using (MemoryStream fichStreamP = zip1.GetEntry("file.ok081").OpenStream())
            {
                if (_estBinaire == true)
                {
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fichStreamP))
                    {
                        // One index per list position, shared by both screens.
                        foreach (int iPhase in listePhasesCombinaisons)
                        {
                            idxResultatsELU++;

                            //ECRAN 1
                            resultatsELU = result.ResultatEcran1.ResultatsELU[idxResultatsELU];

                            QuaviFen.Phase phase = _firstWallPhases[phaseMere.IndexInOrderedPhaseList];
                            K0Tools.ChargeResultatsELU_ChargeTableauxok081(reader, phase, resultatsELU, 1, iPhase);

                            //ECRAN 2
                            if (_project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran)
                            {
                                phase = _secondWallPhases[phaseMere.IndexInOrderedPhaseList];
                                resultatsELU = result.ResultatEcran2.ResultatsELU[idxResultatsELU];
                                K0Tools.ChargeResultatsELU_ChargeTableauxok081(reader, phase, resultatsELU, 2, iPhase);
                            }
                        }
                    }
                }
                else
                {
                    using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
                    {
                        // All four lines are consumed for every record, matching or not, to keep
                        // record boundaries.
                        while (!reader.EndOfStream)
                        {
                            double[] tab1 = K0Tools.GetNextArrayFromStreamReader(reader);
                            double[] tab2 = K0Tools.GetNextArrayFromStreamReader(reader);
                            double[] tab3 = K0Tools.GetNextArrayFromStreamReader(reader);
                            double[] tab4 = K0Tools.GetNextArrayFromStreamReader(reader);

                            int tabPhase = (int)tab1[0];
                            int tabEcran = (int)tab1[1];
                            if (listePhasesCombinaisons.Contains(tabPhase))
                            {
                                List<ResultatsELU> resultatElu = (tabEcran == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU);

                                if (tabPhase != iPhaseCourantDansInfos)
                                {
                                    idxResultatsELU++;
                                    iPhaseCourantDansInfos = tabPhase;
                                }

                                K0Tools.Setok081LineToResultat(tab1, tab2, tab3, tab4, (ResultatsELUMEL)resultatElu[idxResultatsELU]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads ok071 into ResultatsELUMEL entries, in the same layout as ok081: one binary call
        /// per phase and screen, or four-line text records.
        /// </summary>
        void ChargeResultatsCombinaisonsSyntheseELUMELF(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phaseMere)
        {
            int iPhaseCourantDansInfos = 0;
            ResultatsELU resultatsELU;
            int idxResultatsELU = -1;

            using (MemoryStream fichStreamP = zip1.GetEntry("file.ok071").OpenStream())
            {
                if (_estBinaire == true)
                {
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fichStreamP))
                    {
                        foreach (int iPhase in listePhasesCombinaisons)
                        {
                            idxResultatsELU++;

                            //ECRAN 1
                            resultatsELU = result.ResultatEcran1.ResultatsELU[idxResultatsELU];

                            QuaviFen.Phase phase = _firstWallPhases[phaseMere.IndexInOrderedPhaseList];
                            K0Tools.ChargeResultatsELU_ChargeTableauxok071(reader, phase, resultatsELU, 1, iPhase);

                            //ECRAN 2
                            if (_project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran)
                            {
                                phase = _secondWallPhases[phaseMere.IndexInOrderedPhaseList];
                                resultatsELU = result.ResultatEcran2.ResultatsELU[idxResultatsELU];
                                K0Tools.ChargeResultatsELU_ChargeTableauxok071(reader, phase, resultatsELU, 2, iPhase);
                            }
                        }
                    }
                }
                else
                {
                    using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
                    {

                        while (!reader.EndOfStream)
                        {
                            // Four lines make one record. The first line only provides phase and
                            // screen.
                            double[] tab1 = K0Tools.GetNextArrayFromStreamReader(reader);
                            double[] tab2 = K0Tools.GetNextArrayFromStreamReader(reader);
                            double[] tab3 = K0Tools.GetNextArrayFromStreamReader(reader);
                            double[] tab4 = K0Tools.GetNextArrayFromStreamReader(reader);

                            int tabPhase = (int)tab1[0];
                            int tabEcran = (int)tab1[1];
                            if (listePhasesCombinaisons.Contains(tabPhase))
                            {
                                List<ResultatsELU> resultatElu = (tabEcran == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU);

                                if (tabPhase != iPhaseCourantDansInfos)
                                {
                                    idxResultatsELU++;
                                    iPhaseCourantDansInfos = tabPhase;
                                }
                                K0Tools.Setok071LineToResultat(tab2, tab3, tab4, (ResultatsELUMEL)resultatElu[idxResultatsELU]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads ok013 ELS synthesis values into the ELS entries the table loader created. Binary
        /// mode walks the list; text mode counts phase changes.
        /// </summary>
        void ChargeResultatsCombinaisonsSyntheseELS(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            int iPhaseCourantDansInfos = 0;
            ResultatsELS resultatELS;
            int idxResultatsELS = -1;

            using (MemoryStream fichStreamP = zip1.GetEntry("file.ok013").OpenStream())
            {
                if (_estBinaire == true)
                {
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fichStreamP))
                    {
                        bool isDouble = _project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran;

                        // Entries are visited in list order. Screen 2 is read right after screen 1
                        // for each phase in DoubleEcran projects.
                        foreach (int iPhase in listePhasesCombinaisons)
                        {
                            idxResultatsELS++;
                            resultatELS = result.ResultatEcran1.ResultatsELS[idxResultatsELS];
                            K0Tools.ReadBinaryPhaseok13(reader, resultatELS, iPhase, 1, isDouble);
                            if (isDouble == true)
                            {
                                resultatELS = result.ResultatEcran2.ResultatsELS[idxResultatsELS];
                                K0Tools.ReadBinaryPhaseok13(reader, resultatELS, iPhase, 2, isDouble);
                            }
                        }

                    }

                }
                else
                {
                    // Rewinds the entry stream before the text reader starts.
                    fichStreamP.Position = 0;
                    using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!reader.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(reader);

                            int tabPhase = (int)tab[0];
                            int tabEcran = (int)tab[1];
                            if (listePhasesCombinaisons.Contains(tabPhase))
                            {
                                List<ResultatsELS> resultatsELSEcran = (tabEcran == 1 ? result.ResultatEcran1.ResultatsELS : result.ResultatEcran2.ResultatsELS);

                                if (tabPhase != iPhaseCourantDansInfos)
                                {
                                    idxResultatsELS++;
                                    iPhaseCourantDansInfos = tabPhase;
                                }

                                resultatELS = resultatsELSEcran[idxResultatsELS];
                                K0Tools.Setok013LineToResultat(tab, resultatELS);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads ELS anchorage forces from ok015, with the same routing rules as the ELU anchorage
        /// loader: execution code 4 goes to both screens, otherwise to the screen whose project
        /// data owns the action.
        /// </summary>
        void ChargeResultatsCombinaisonsAncragesELS(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            using (MemoryStream fichStreamP = zip1.GetEntry("file.ok015").OpenStream())
            {
                if (_estBinaire == true)
                {
                    int index = -1;
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fichStreamP))
                    {
                        bool isDouble = _project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran;
                        foreach (int iPhase in listePhasesCombinaisons)
                        {
                            index++;
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ecran1Dico = result.ResultatEcran1.ResultatsELS[index].ResultatsEffortsAncrages;

                            // Screen 2 gets a dictionary only in DoubleEcran projects; otherwise
                            // K0Tools receives null.
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ecran2Dico = isDouble == false ? null : result.ResultatEcran2.ResultatsELS[index].ResultatsEffortsAncrages;

                            K0Tools.ReadBinaryPhaseok1525(reader, _project, ecran1Dico, ecran2Dico, iPhase);
                        }
                    }
                }
                else
                {
                    using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
                    {
                        int iPhaseCourantDansInfos = 0;
                        int idxResultatsELS = -1;
                        ProjectAnchorData datasAncrage = new ProjectAnchorData(_project);

                        while (!reader.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(reader);

                            int tabPhase = Convert.ToInt32(tab[0]);
                            if (listePhasesCombinaisons.Contains(tabPhase))
                            {
                                if (tabPhase != iPhaseCourantDansInfos)
                                {
                                    idxResultatsELS++;
                                    iPhaseCourantDansInfos = tabPhase;
                                }

                                int execution = Convert.ToInt32(tab[1]);

                                Tuple<KReaAction, ResultatsEffortsAncrage> resultat = K0Tools.GetResultatAncrageFromok015Line(tab, datasAncrage);

                                // Code 4 adds the same entry to both screens. This needs
                                // ResultatEcran2 ELS entries at that index.
                                if (execution == 4)
                                {
                                    result.ResultatEcran1.ResultatsELS[idxResultatsELS].ResultatsEffortsAncrages.Add(resultat.Item1, resultat.Item2);
                                    result.ResultatEcran2.ResultatsELS[idxResultatsELS].ResultatsEffortsAncrages.Add(resultat.Item1, resultat.Item2);
                                }
                                else
                                {
                                    // The owning project data of the action's phase selects the
                                    // screen for any other code.
                                    if ((resultat.Item1.ParentPhase.ParentPhasage.ParentDonneesProjet.Equals(_project.DonneesProjet1) == true ? 1 : 2) == 1)
                                    {
                                        result.ResultatEcran1.ResultatsELS[idxResultatsELS].ResultatsEffortsAncrages.Add(resultat.Item1, resultat.Item2);
                                    }
                                    else
                                    {
                                        result.ResultatEcran2.ResultatsELS[idxResultatsELS].ResultatsEffortsAncrages.Add(resultat.Item1, resultat.Item2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Detects the result format and creates the ELS entries, filling their result rows from
        /// ok011. Every later loader depends on both the entries and _estBinaire set here.
        /// </summary>
        void ChargeResultatsCombinaisonsTableauxELS(ZipArchive zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            // Reset first, so the text path is assumed unless the binary probe below succeeds.
            _estBinaire = false;
            using (MemoryStream fichStreamP = zip1.GetEntry("file.ok011").OpenStream())
            {
                // leaveOpen is true, so disposing the BinaryReader keeps fichStreamP open for the
                // text fallback.
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fichStreamP, Encoding.UTF8, true))
                {
                    bool isDouble = _project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.EnumTypeProjet.DoubleEcran;

                    // The probe reads Int16 pairs from the start: one header pair, a second pair
                    // in DoubleEcran projects, then the first record's phase and count.
                    reader.BaseStream.Seek(0, SeekOrigin.Begin);
                    // The first value of each header pair is read only to move past it.
                    reader.ReadInt16();
                    int nbEssaisCombis = reader.ReadInt16();
                    if (isDouble == true)
                    {
                        reader.ReadInt16();
                        nbEssaisCombis = reader.ReadInt16();
                    }

                    // The reader stays positioned after these probe values, and
                    // ReadBinaryPhaseok11 continues from there.
                    short iPhase = reader.ReadInt16();
                    nbEssaisCombis = reader.ReadInt16();

                    // The file is treated as binary only when this first record reports phase 1
                    // with a count of 1. Any other pair falls back to text parsing.
                    if (iPhase == 1 && nbEssaisCombis == 1)
                    {
                        _estBinaire = true;

                        // One entry per list position, appended in list order. Screen 2 is read
                        // right after screen 1 for each phase.
                        foreach (int iPhaseMere in listePhasesCombinaisons)
                        {
                            result.ResultatEcran1.ResultatsELS.Add(new ResultatsELS());
                            result.ResultatEcran1.ResultatsELS[result.ResultatEcran1.ResultatsELS.Count - 1].LignesResultats = K0Tools.ReadBinaryPhaseok11(reader, iPhaseMere, 1, isDouble);
                            if (isDouble == true)
                            {
                                result.ResultatEcran2.ResultatsELS.Add(new ResultatsELS());
                                result.ResultatEcran2.ResultatsELS[result.ResultatEcran2.ResultatsELS.Count - 1].LignesResultats = K0Tools.ReadBinaryPhaseok11(reader, iPhaseMere, 2, isDouble);
                            }
                        }
                    }
                }

                // Text fallback. It reuses the same entry stream, which is still open.
                if (_estBinaire == false)
                {
                    using (StreamReader reader = new StreamReader(fichStreamP, Encoding.GetEncoding("Windows-1252")))
                    {
                        int iPhaseCourantDansInfos = 0;
                        int iEcranCourantDansInfos = 0;

                        // Placeholder until the first matching row creates a real entry. Rows are
                        // only added after that creation.
                        ResultatsELS equi = new ResultatsELS();

                        // Rewinds past the bytes consumed by the binary probe. The StreamReader
                        // has not read anything yet, so it starts from byte 0.
                        fichStreamP.Position = 0;
                        while (!reader.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(reader);

                            int tabPhase = Convert.ToInt32(tab[0]);
                            int tabEcran = Convert.ToInt32(tab[1]);
                            if (listePhasesCombinaisons.Contains(tabPhase))
                            {

                                List<ResultatsELS> resultatsELSEcran = (tabEcran == 1 ? result.ResultatEcran1.ResultatsELS : result.ResultatEcran2.ResultatsELS);

                                // A new entry is appended when the phase changes or the same phase
                                // switches to screen 2. Entries are therefore created in the order
                                // phases appear in the file, and rows must be grouped by phase and
                                // screen.
                                if (tabPhase != iPhaseCourantDansInfos || (iEcranCourantDansInfos != tabEcran && tabEcran == 2))
                                {
                                    resultatsELSEcran.Add(new ResultatsELS());
                                    equi = resultatsELSEcran[resultatsELSEcran.Count - 1];
                                    iPhaseCourantDansInfos = tabPhase;
                                    iEcranCourantDansInfos = tabEcran;
                                }

                                // Builds a row from columns 4 to 23 and column 26, with columns 9
                                // and 10 as integers. Columns 2, 3, 24 and 25 are not used.
                                equi.LignesResultats.Add(new LigneResultatsELS(tab[4], tab[5], tab[6], tab[7], tab[8], Convert.ToInt32(tab[9]), Convert.ToInt32(tab[10]), tab[11], tab[12], tab[13], tab[14], tab[15], tab[16], tab[17], tab[18], tab[19], tab[20], tab[21], tab[22], tab[23], tab[26]));
                            }
                        }
                    }
                }
            }
        }
    }
}
