/*
 * Loads the results of load combinations for one construction phase from the project's zipped
 * result file and fills a ResultatsCombinaisons for wall 1 and, in DM projects, wall 2. The public
 * methods turn the requested combinations into block numbers, and the position of each block in
 * that list becomes the index of its entry in every ELS and ELU result list.
 * ChargeResultatsCombinaisons opens the archive once and then loads the ELS results, the ELU
 * results when enabled, and the iteration log, in that order. The ELS tableaux step must run
 * first: it creates the ELS entries and sets estBinaire from the ok011 header. Every later reader
 * uses estBinaire to choose between its binary and its text path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;

using System.Linq;
using System.Text;
using QuaviFen;
using QuaviFen.CasDeCharges;
using QuaviFen.DonneesInitiales;
using QuaviFen.Resultats;
using QuaviFen.Actions;
using QuaviFen.Serialization;

namespace KreaV4Provider.Krea
{
    /// <summary>
    /// Reads combination results for one project, one result archive at a time. Each public call
    /// builds a new result object, but estBinaire is shared and is reset on every load.
    /// </summary>
    public  class k0CombinaisonsDecoder
    {

        Project project;
        string fileToload;
        K0Decoder k0decoder;
        /// <summary>
        /// Set by ChargeResultatsCombinaisonsTableauxELS from the ok011 header and read by every
        /// later reader, so it is only valid after that method has run during the current load.
        /// </summary>
        bool estBinaire;

        /// <summary>
        /// Factory that stores the project and the two other arguments. Nothing is read until one
        /// of the GetResultats methods is called.
        /// </summary>
        public static k0CombinaisonsDecoder GetNewInstance(Project projet, string fileToload, K0Decoder k0decoder)
        {
            return new k0CombinaisonsDecoder(projet, fileToload, k0decoder);
        }

        private k0CombinaisonsDecoder(Project projet,string fileToload,K0Decoder k0decoder)
        {
            project = projet;
            this.fileToload = fileToload;
            this.k0decoder = k0decoder;
        }

        /// <summary>
        /// Loads every combination that the project requests for the phase, then computes the
        /// envelope over them. When combinations are disabled, an empty result with a new wall 1
        /// screen is returned and the archive is never opened.
        /// </summary>
        public ResultatsCombinaisons GetResultatsCombinaisonsForPhase(QuaviFen.Phase phase)
        {
            ResultatsCombinaisons result = new ResultatsCombinaisons();
            result.resultatEcran1 = new ResultatsCombinaisonsEcran();

            if (project.ProjectOptions.CombinaisonsDeCharges.IsEnabled)
            {
                TableauCombinaisons combinaisons = project.ProjectOptions.CombinaisonsDeCharges;
                // The order of this list sets the order of the block numbers built below, and so
                // the index of each combination in the result lists.
                List<Combinaison> lstCombinaisons = combinaisons.GetCombinaisonsDemandeesForPhase(phase.NumeroPhase);

                List<int> lstNumeroDeBlocs = new List<int>();

                foreach (Combinaison comb in lstCombinaisons)
                {
                    // Each combination is mapped to the block number under which its results are
                    // stored in the result files, for example combination two of phase 3 becoming
                    // some block n. Only that block number is used to match file records.
                    lstNumeroDeBlocs.Add(combinaisons.GetNumeroPhaseCombinaison(phase.NumeroPhase, comb));
                }

                // Fills result in place. Entry k of each result list belongs to
                // lstNumeroDeBlocs[k].
                ChargeResultatsCombinaisons(result, phase, lstNumeroDeBlocs);
                // Runs only after all combinations are loaded, because the envelope is taken
                // across the filled entries.
                result.CalculeEnveloppe();
            }
            return result;
        }


        /// <summary>
        /// Loads a single combination without checking whether combinations are enabled and without
        /// computing an envelope. The block list has one element, so every reader writes to index
        /// 0.
        /// </summary>
        public ResultatsCombinaisons GetResultatsCombinaisonForPhase(QuaviFen.Phase phase, Combinaison combinaison)
        {
            ResultatsCombinaisons result = new ResultatsCombinaisons();
          

            TableauCombinaisons combinaisons = project.ProjectOptions.CombinaisonsDeCharges;
            List<int> lstNumeroDeBlocs = new List<int>();

            lstNumeroDeBlocs.Add(combinaisons.GetNumeroPhaseCombinaison(phase.NumeroPhase, combinaison));
            ChargeResultatsCombinaisons(result, phase, lstNumeroDeBlocs);
            

            return result;
        }




        /// <summary>
        /// Runs the load order that the readers depend on. ELS comes first because it sets
        /// estBinaire and creates the ELS entries. The ELU readers use ELS data such as coteButee.
        /// The log step comes last because it writes into entries that already exist.
        /// </summary>
        private void ChargeResultatsCombinaisons(ResultatsCombinaisons result, QuaviFen.Phase phaseMere, List<int> listePhasesCombinaisons)
        {
            // The archive stays open for all the readers below and is disposed when they finish.
            // Each reader extracts its own entry into memory.
            using (ZipFile zip1 = ZipFile.Read(project.GetResultFilePath()))
            {
                ChargeResultatsCombinaisonsELS(zip1, result, listePhasesCombinaisons);
                // When this option is off, no ELU entries are created, so ResultatsELU stays
                // empty.
                if (project.ProjectOptions.EffectuerVerificationsELU)
                {
                    ChargeResultatsCombinaisonsELU(zip1, result, phaseMere, listePhasesCombinaisons);
                }
                // Reads the iteration counts and sets the convergence flags on the entries created
                // by the steps above.
                ChargeResultatsLogInfos(zip1, result, listePhasesCombinaisons);
            }
        }

        /// <summary>
        /// The tableaux step must come first because it adds one ELS entry per block and wall.
        /// Synthese and anchor loading fill those entries by index.
        /// </summary>
        private void ChargeResultatsCombinaisonsELS(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            ChargeResultatsCombinaisonsTableauxELS(zip1, result, listePhasesCombinaisons);
            ChargeResultatsCombinaisonsSyntheseELS(zip1, result, listePhasesCombinaisons);
            ChargeResultatsCombinaisonsAncragesELS(zip1, result, listePhasesCombinaisons);

            // Min and max are computed only after the lines, synthesis and anchors of every entry
            // are loaded.
            foreach (var resultats in result.resultatEcran1.ResultatsELS)
            {
                resultats.CalculeMinMax();
            }

            // Wall 2 entries exist only in DM projects, so the second pass is limited to them.
            if (project.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DM)
            {
                foreach (var resultats in result.resultatEcran2.ResultatsELS)
                {
                    resultats.CalculeMinMax();
                }
            }
        }

        /// <summary>
        /// Reads file.info, in which each line holds a code, a block number and an iteration count.
        /// The line updates the iteration fields of the matching block's entries.
        /// </summary>
        private void ChargeResultatsLogInfos(ZipFile zip1, ResultatsCombinaisons resultComb, List<int> listePhasesCombinaisons)
        {
            // The log is always read as text, whatever estBinaire says.
            ZipEntry e1 = zip1.FindFirst(item => item.FileName == "file.info");

            int index = -1;

            using (var stream = new MemoryStream())
            {
                e1.Extract(stream);
                stream.Position = 0;

                // The result files are decoded as Windows-1252 text, which is the same encoding
                // that every text reader in this class uses.
                using (StreamReader s = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                {
                    while (!s.EndOfStream)
                    {
                        // Each line is parsed into numbers. Lines that give an empty array are
                        // skipped just below.
                        double[] ligneDecode = k0Tools.getNextArrayFromStreamReader(s);

                        if (ligneDecode.Length == 0) 
                            continue;

                        // At least three values are needed: the code, the block and the iteration
                        // count.
                        int code = (int) ligneDecode[0];
                        int numBloc = (int)ligneDecode[1];
                        int nbIter = (int) ligneDecode[2];

                        if (listePhasesCombinaisons.Contains(numBloc))
                        {
                            // The entry index is the block's position in the requested list, so
                            // log lines may appear in any order.
                            index = listePhasesCombinaisons.IndexOf(numBloc);

                            
                            if(code == 1) //ELS
                            {
                                resultComb.resultatEcran1.ResultatsELS[index].NbIterations = nbIter;
                                // A run converges when it stays below the configured limit. With a
                                // limit of 50, 49 iterations count as converged and 50 do not.
                                resultComb.resultatEcran1.ResultatsELS[index].AConverge = nbIter < project.ProjectOptions.NbIterationParPhase.Value;
                            }
                            else
                            {
                                // ELU runs can show up several times for one block, so the largest
                                // count is kept and not the last one.
                                if (resultComb.resultatEcran1.ResultatsELU[index].NbIterations < nbIter)
                                    resultComb.resultatEcran1.ResultatsELU[index].NbIterations = nbIter;

                                if (resultComb.resultatEcran1.ResultatsELS[index].NbIterations < nbIter) // l'ELS peut etre calculé completement, avant, alors quel'on passe plusieurs fois dans la phase ELU.
                                    resultComb.resultatEcran1.ResultatsELS[index].NbIterations = nbIter;

                                // Both flags are recomputed from the kept maxima, so a later,
                                // longer ELU pass can turn a converged flag back to false.
                                resultComb.resultatEcran1.ResultatsELS[index].AConverge = resultComb.resultatEcran1.ResultatsELS[index].NbIterations < project.ProjectOptions.NbIterationParPhase.Value;
                                resultComb.resultatEcran1.ResultatsELU[index].AConverge = resultComb.resultatEcran1.ResultatsELU[index].NbIterations < project.ProjectOptions.NbIterationParPhase.Value;
                            }

                            // In DM projects wall 2 takes the same iteration data as wall 1 for
                            // the same index. This log holds no separate per-wall counts.
                            if (project.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DM) // initialise les infos pour le massif 2
                            {
                                resultComb.resultatEcran2.ResultatsELS[index].NbIterations = resultComb.resultatEcran1.ResultatsELS[index].NbIterations;
                                resultComb.resultatEcran2.ResultatsELS[index].AConverge = resultComb.resultatEcran1.ResultatsELS[index].AConverge;

                                if (project.ProjectOptions.EffectuerVerificationsELU)
                                {
                                    resultComb.resultatEcran2.ResultatsELU[index].NbIterations = resultComb.resultatEcran1.ResultatsELU[index].NbIterations;
                                    resultComb.resultatEcran2.ResultatsELU[index].AConverge = resultComb.resultatEcran1.ResultatsELU[index].AConverge;
                                }
                            }

                        }
                    }
                }


            }

        }

        /// <summary>
        /// Creates one ELU entry per requested block and wall, then fills those entries from the
        /// ELU result files. Each reader addresses the entries by index, so they must all exist
        /// before any reader runs.
        /// </summary>
        private void ChargeResultatsCombinaisonsELU(ZipFile zip1, ResultatsCombinaisons result, QuaviFen.Phase phase, List<int> listePhasesCombinaisons)
        {
            for (int i = 0; i < listePhasesCombinaisons.Count; i++)
            {
                // The entry type follows the wall's own phase. Console walls get ResultatsELUMEL
                // and other walls get ResultatsELUMISS, and later readers cast to these types.
                if (project.DonneesProjet1.Phasage.Phases[phase.NumeroPhase].EcranConsole)
                {
                    result.resultatEcran1.ResultatsELU.Add(new ResultatsELUMEL());
                }
                else
                {
                    result.resultatEcran1.ResultatsELU.Add(new ResultatsELUMISS());
                }

                if (project.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DM)
                {

                    // Wall 2 is typed from DonneesProjet2 at the same phase number, so in DM
                    // projects the two walls can hold different entry types.
                    if (project.DonneesProjet2.Phasage.Phases[phase.NumeroPhase].EcranConsole)
                    {
                        result.resultatEcran2.ResultatsELU.Add(new ResultatsELUMEL());
                    }
                    else
                    {
                        result.resultatEcran2.ResultatsELU.Add(new ResultatsELUMISS());
                    }
                }
            }




            // Synthesis runs before the tableaux because ChargeResultatsELUPhase reads
            // VerifDefButMEL.MethodeDReussie. The tableaux must also exist before the
            // characteristic step, which writes into existing LignesResultats by position.
            ChargeResultatsCombinaisonsSyntheseELU(zip1, result, listePhasesCombinaisons, phase);
            ChargeResultatsCombinaisonsTableauxELU(zip1, result, listePhasesCombinaisons, phase);
            ChargeResultatsCombinaisonsTableauxCaractELU(zip1, result, listePhasesCombinaisons, phase);
            ChargeResultatsCombinaisonsSyntheseCaractELU(zip1, result, listePhasesCombinaisons, phase);
            // Anchor forces and the Kranz check are loaded only for anchored walls.
            if (phase.EcranAncre)
            {
                ChargeResultatsCombinaisonsAncragesELU(zip1, result, listePhasesCombinaisons);
                ChargeResultatsCombinaisonsELUKRZ(zip1, result, listePhasesCombinaisons);
            }


            // Min and max and the calculation extremes are refreshed once all readers have written
            // to the entries.
            foreach (var resultats in result.resultatEcran1.ResultatsELU)
            {
                resultats.CalculeMinMax();
                resultats.UpdateMinMaxValeurCalcul();
            }

            if (project.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DM)
            {
                foreach (var resultats in result.resultatEcran2.ResultatsELU)
                {
                    resultats.CalculeMinMax();
                    resultats.UpdateMinMaxValeurCalcul();
                }
            }
        }

        /// <summary>
        /// Fills the result lines of each ELU entry, either block by block from binary data or from
        /// the text file that matches the phase's calculation method.
        /// </summary>
        private void ChargeResultatsCombinaisonsTableauxELU(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phaseMere)
        {
            if (estBinaire)
            {

                // In DM projects the binary data holds both walls, and each per-wall reader is
                // told so.
                bool isDouble = project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.ProjectOptions.EnumTypeProjet.DM;
                int index = -1;
                foreach (int numPhaseCombinaison in listePhasesCombinaisons)
                {
                    index++;
                    // In binary mode the reading is driven by the requested list itself, so the
                    // entry index is the block's position in that list.
                    ChargeResultatsELUPhase(zip1, result.resultatEcran1.ResultatsELU[index], phaseMere, numPhaseCombinaison, QuaviFen.Constantes.ECRAN1, isDouble);
                    if (isDouble)
                    {
                        ChargeResultatsELUPhase(zip1, result.resultatEcran2.ResultatsELU[index], phaseMere, numPhaseCombinaison, QuaviFen.Constantes.ECRAN2, isDouble);
                    }
                }
            }
            else
            {

                string nomFichier;
                // Console walls read ok072 when the MEL calculation is NF_P_94_282 and ok082
                // otherwise. Non-console walls read ok062. The chosen file also decides the line
                // parser used below.
                if (phaseMere.EcranConsole)
                {
                    if (phaseMere.GetActionMEL().CalculMEL == ActionCoefficientMEL.EnumCalculMEL.NF_P_94_282)
                    {
                        nomFichier = "file.ok072";
                    }
                    else
                    {
                        nomFichier = "file.ok082";
                    }
                }
                else
                {
                    nomFichier = "file.ok062";
                }

                // Only the chosen file is extracted. The other two are not read in this step.
                ZipEntry e1_ok07 = zip1.FindFirst(item => item.FileName == nomFichier);

                using (var stream = new MemoryStream())
                {
                    e1_ok07.Extract(stream);
                    stream.Position = 0;

                    using (StreamReader s = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                    {
                        int numBlocPrec = 0;
                        int index = -1;
                        int numEcran = 0;
                        while(!s.EndOfStream)
                        {
                            double[] ligneDecode = k0Tools.getNextArrayFromStreamReader(s);

                            // Lines with two values or fewer cannot hold a block, a wall and
                            // result values, so they are ignored.
                            if (ligneDecode.Count() > 2)
                            {
                                int numBloc = Convert.ToInt32(ligneDecode[0]);
                                int numEcranCourant = Convert.ToInt32(ligneDecode[1]);
                                
                                if (listePhasesCombinaisons.Contains(numBloc))
                                {
                                    // The wall number on the line chooses the list. Any value
                                    // other than 1 goes to wall 2.
                                    List<ResultatsELU> lstRenvoi = (numEcranCourant == 1 ? result.resultatEcran1.ResultatsELU : result.resultatEcran2.ResultatsELU);
                                    
                                
                                    // This uses the same rule as the ELS tableaux: the target entry
                                    // changes on a change of block or when wall 2 starts. The entry
                                    // used is the slot that ChargeResultatsCombinaisonsELU has
                                    // already made for the block.
                                    if (numBloc != numBlocPrec || (numEcran != numEcranCourant && numEcranCourant==2))
                                    {
                                        numBlocPrec = numBloc;
                                        index = listePhasesCombinaisons.IndexOf(numBloc);
                                        numEcran = numEcranCourant;
                                    }

                                    // The parser follows the mother phase, matching the file
                                    // chosen above, so ok072 and ok082 share one parser.
                                    if (phaseMere.EcranConsole)
                                    {
                                        lstRenvoi[index].LignesResultats.Add(k0Tools.Getok0782LineToResultat(ligneDecode));
                                    }
                                    else
                                    {
                                        lstRenvoi[index].LignesResultats.Add(k0Tools.Getok062LineToResultat(ligneDecode));
                                    }
                                }
                            }
                        }
                    }



                }





            }
            
        }
        /// <summary>
        /// Loads the binary ELU lines of one block for one wall. The target wall picks its phase
        /// data, and the defaut flag is computed before the call.
        /// </summary>
        private void ChargeResultatsELUPhase(ZipFile zip1, ResultatsELU resultats, QuaviFen.Phase phaseMere, int numPhase, int numEcran, bool isDouble)
        {
            // The wall's phase is looked up at the mother phase number in DonneesProjet1 or
            // DonneesProjet2, so both walls must hold a phase at that number.
            QuaviFen.Phase phase = (numEcran == QuaviFen.Constantes.ECRAN1 ? project.DonneesProjet1.Phasage.Phases[phaseMere.NumeroPhase] : project.DonneesProjet2.Phasage.Phases[phaseMere.NumeroPhase]);

            bool isDefaut = false;
            if (phase.EcranConsole)
            {
                ActionCoefficientMEL actionInfoCng = phase.GetActionMEL();
                ResultatsELUMEL resultatsMEL = (ResultatsELUMEL)resultats;
                // isDefaut is true only for a console wall whose MEL action exists, uses
                // DEF_BUT_MOBILISATION and already has MethodeDReussie set by the synthesis step.
                // A wall without that action stays false.
                isDefaut = actionInfoCng != null && actionInfoCng.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.DEF_BUT_MOBILISATION && resultatsMEL.VerifDefButMEL.MethodeDReussie;
            }


            // The tool gets the archive itself together with the block, the wall, the console
            // flag, the defaut flag and whether two walls are stored.
            k0Tools.ChargeBinaryResultatsELUPhase(zip1, numPhase, numEcran, resultats, phase.EcranConsole, isDefaut, isDouble);
            
        }


        /// <summary>
        /// Adds the characteristic values from file.ok021 to ELU lines that the tableaux step has
        /// already created. Lines are addressed by position, not added.
        /// </summary>
        private void ChargeResultatsCombinaisonsTableauxCaractELU(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phase)
        {
            ZipEntry e1_ok11 = zip1.FindFirst(item => item.FileName == "file.ok021");

            using (var stream = new MemoryStream())
            {
                int numBlocPrec = 0;
                int index = -1;
                e1_ok11.Extract(stream);
                stream.Position = 0;

                if (estBinaire)
                {

                    using (BinaryReader b = new BinaryReader(stream))
                    {

                        // Skips a header of 4 bytes, or 8 bytes in DM projects. This is the same
                        // width as the leading fields read in the ok011 header.
                        b.BaseStream.Seek(4, SeekOrigin.Begin);
                        if (project.ProjectOptions.TypeProjet == QuaviFen.DonneesInitiales.ProjectOptions.EnumTypeProjet.DM)
                            b.BaseStream.Seek(4, SeekOrigin.Current);

                        // Each record starts with four 16-bit fields: block, wall and the two line
                        // numbers. Its body is then either read into a line or skipped as 316
                        // bytes.
                        while (b.BaseStream.Position < b.BaseStream.Length)
                        {
                            short numBloc = b.ReadInt16();
                            short numEcran = b.ReadInt16();
                            short numLigneCG = b.ReadInt16();
                            short numLigneCD = b.ReadInt16();

                            if (listePhasesCombinaisons.Contains(numBloc))
                            {
                                // index advances on each new matching block, so the k-th matching
                                // block met in the file fills the k-th entry. This matches
                                // listePhasesCombinaisons only while the file keeps that order.
                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }

                                // Whether a record is read depends on the phase of the record's
                                // own wall. Console walls keep the body but do not use it here.
                                bool estMemo = (numEcran == 1 ? project.DonneesProjet1.Phasage.Phases[phase.NumeroPhase].EcranConsole : project.DonneesProjet2.Phasage.Phases[phase.NumeroPhase].EcranConsole);

                                if (!estMemo)
                                {
                                    // Two lines are stored per first line number. For example,
                                    // numLigneCG 3 and numLigneCD 2 give (3-1)*2 + (2-1) = 5, the
                                    // sixth line of the entry.
                                    int numLigne = (((numLigneCG - 1) * 2) + (numLigneCD - 1));
                                    LigneResultatsELU ligne = (numEcran == 1 ? result.resultatEcran1.ResultatsELU : result.resultatEcran2.ResultatsELU)[index].LignesResultats[numLigne];

                                    k0Tools.ReadBinaryLineToResultat(b, ligne, -1);
                                }
                                else
                                {
                                    // The body is skipped so the reader stays aligned on the next
                                    // record header.
                                    b.BaseStream.Seek(316, SeekOrigin.Current);
                                }
                            }
                            else
                            {
                                b.BaseStream.Seek(316, SeekOrigin.Current);
                            }

                        }
                    }
                }
                else
                {
                    // The text path reads one record per line with the same block, wall and two
                    // line-number columns as the binary layout.
                    using (StreamReader s = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                    {

                        while (!s.EndOfStream)
                        {
                            double[] ligneDecode = k0Tools.getNextArrayFromStreamReader(s);


                            int numBloc = Convert.ToInt32(ligneDecode[0]);
                            int numEcran = Convert.ToInt32(ligneDecode[1]);
                            if (listePhasesCombinaisons.Contains(numBloc))
                            {
                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }

                                // The text path tests the mother phase's console flag, not the
                                // flag of each wall's phase as the binary path does.
                                if (!phase.EcranConsole)
                                {
                                    int numLigne = (Convert.ToInt32(ligneDecode[2] - 1) * 2) + Convert.ToInt32(ligneDecode[3] - 1);

                                    LigneResultatsELU ligne = (numEcran == 1 ? result.resultatEcran1.ResultatsELU : result.resultatEcran2.ResultatsELU)[index].LignesResultats[numLigne];

                                    k0Tools.Setok021LineToResultat(ligneDecode, ligne);
                                }
                            }


                        }
                    }
                }


                
            }
        }

        /// <summary>
        /// Reads the characteristic passive resultants and ratios from file.ok023 into the ELU
        /// entries, then refreshes each entry's passive side for the phase.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseCaractELU(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phase)
        {
            using (var stream = new MemoryStream())
            {
                int numBlocPrec = 0;
                int index = -1;

                ResultatsELU result_kEcran;
                ZipEntry e1_ok023 = zip1.FindFirst(item => item.FileName == "file.ok023");

                e1_ok023.Extract(stream);
                stream.Position = 0;

                if (estBinaire)
                {
                    using (BinaryReader b = new BinaryReader(stream))
                    {
                        // A binary record is two 16-bit fields followed by six doubles, so an
                        // unrequested record is 4 + 48 bytes. Only the 48 data bytes are left to
                        // skip after the header is read.
                        while (b.BaseStream.Position < b.BaseStream.Length)
                        {
                            int numBloc = (int)b.ReadInt16();
                            int numEcran = (int)b.ReadInt16();

                            if (listePhasesCombinaisons.Contains(numBloc))
                            {
                                // A wall value other than 1 selects wall 2. The entry index is
                                // shared by both walls of a block.
                                List<ResultatsELU> lstRenvoi = (numEcran == 1 ? result.resultatEcran1.ResultatsELU : result.resultatEcran2.ResultatsELU);
                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }

                                result_kEcran = lstRenvoi[index];

                                // Each value is rounded to two decimals as it is stored. For
                                // example, 12.3456 becomes 12.35.
                                result_kEcran.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value = Math.Round(b.ReadDouble(), 2);
                                result_kEcran.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value = Math.Round(b.ReadDouble(), 2);
                                result_kEcran.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value = Math.Round(b.ReadDouble(), 2);
                                result_kEcran.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value = Math.Round(b.ReadDouble(), 2);
                                result_kEcran.RapportButeesCaracteristiquesGauche.Value = Math.Round(b.ReadDouble(), 2);
                                result_kEcran.RapportButeesCaracteristiquesDroite.Value = Math.Round(b.ReadDouble(), 2);

                                // Runs after each record, so the passive side comes from the
                                // values just read.
                                result_kEcran.ActualiseCoteButee(phase);

                            }
                            else
                            {
                                // Skipping the six doubles keeps the next read on a record header.
                                b.BaseStream.Seek(48, SeekOrigin.Current);
                            }
                        }



                    }
                }
                else
                {
                    using (StreamReader s = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!s.EndOfStream)
                        {
                            double[] ligneDecode = k0Tools.getNextArrayFromStreamReader(s);

                            // The block number is read first, and the wall is read only for
                            // requested blocks.
                            int numBloc = (int)ligneDecode[0];
                            
                            if (listePhasesCombinaisons.Contains(numBloc))
                            {
                                int numEcran = (int)ligneDecode[1];

                                List<ResultatsELU> lstRenvoi = (numEcran == 1 ? result.resultatEcran1.ResultatsELU : result.resultatEcran2.ResultatsELU);
                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }

                                var ecrantemp = lstRenvoi[index];
                                
                                k0Tools.Setok023LineToResultat(ligneDecode, ecrantemp);
                            }
                        }
                    }
                }
               


            }
        }



        /// <summary>
        /// Reads the Kranz check lines from file.okz01 into ResultatsELUMISS entries. Each block
        /// header is followed by its own count of lines.
        /// </summary>
        private void ChargeResultatsCombinaisonsELUKRZ(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            int numBlocPrec = 0;
            int index = -1;
            
            ZipEntry e1_okz01 = zip1.FindFirst(item => item.FileName == "file.okz01");

            using (var stream = new MemoryStream())
            {
                e1_okz01.Extract(stream);
                stream.Position = 0;

                if (estBinaire)
                {
                    using (BinaryReader b = new BinaryReader(stream))
                    {
                        
                        // A header holds four 16-bit fields: block, wall, side and number of check
                        // lines. It is followed by that many lines, each starting with three
                        // 16-bit fields.
                        while (b.BaseStream.Position < b.BaseStream.Length)
                        {
                            int numBloc = (int)b.ReadInt16();
                            int numEcran = (int)b.ReadInt16();
                            int coteParoi = (int)b.ReadInt16();
                            int nbLigneBilan = (int)b.ReadInt16();

                            // The index advances on a new requested block even when that block has
                            // no check lines, so blocks with zero lines still use up their slot.
                            if (listePhasesCombinaisons.Contains(numBloc) && numBloc != numBlocPrec)
                            {
                                index++;
                                numBlocPrec = numBloc;
                            }

                            // Lines are read only for requested blocks that have at least one
                            // line. A header with a count of zero has nothing after it.
                            if (listePhasesCombinaisons.Contains(numBloc) && nbLigneBilan > 0)
                            {
                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }
                                
                                // The cast assumes the entry was created as ResultatsELUMISS, that
                                // is, for a non-console wall.
                                ResultatsELUMISS result_kEcran = (ResultatsELUMISS)(numEcran == 1 ? result.resultatEcran1.ResultatsELU : result.resultatEcran2.ResultatsELU)[index];

                                // The list is created on first use, so lines from several records
                                // of one entry are appended to the same list.
                                if (result_kEcran.VerifBilanKranz.LignesVerifBilanKranz == null)
                                {
                                    result_kEcran.VerifBilanKranz.LignesVerifBilanKranz = new List<LigneVerifBilanKranz>();
                                }

                                // Side value 1 maps to FLEXIBLE, and any other value maps to
                                // RIGIDE. The side of the last record read for the entry is the
                                // one kept.
                                result_kEcran.VerifBilanKranz.coteMassif = (coteParoi == 1 ? KReaAction.EnumCoteParoi.FLEXIBLE : KReaAction.EnumCoteParoi.RIGIDE);


                                for (int i = 0; i < nbLigneBilan; i++)
                                {
                                    // Every check line repeats block, wall and side. These are
                                    // read to move past them and overwrite the header values,
                                    // which are not used again in this record.
                                    numBloc = (int)b.ReadInt16();
                                    numEcran = (int)b.ReadInt16();
                                    coteParoi = (int)b.ReadInt16();

                                    LigneVerifBilanKranz result_lignekRZ = new LigneVerifBilanKranz();

                                    k0Tools.ReadBinaryLineELUKRZ(b, result_lignekRZ, -1);
                                    result_kEcran.VerifBilanKranz.LignesVerifBilanKranz.Add(result_lignekRZ);
                                }


                            }
                            else if (nbLigneBilan > 0)
                            {
                                // Unwanted lines are skipped at 148 bytes each. For example, 3
                                // lines move the reader 444 bytes forward to the next header.
                                b.BaseStream.Seek(148 * nbLigneBilan, SeekOrigin.Current);
                            }
                        }
                    }
                }
                else
                {

                    using (StreamReader s = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                    {
                        
                        while (!s.EndOfStream)
                        {
                            double[] ligneDecode = k0Tools.getNextArrayFromStreamReader(s);

                            if (ligneDecode.Count() < 22) // ligne ne concernant pas l'ELU KREA
                                continue;

                            // The text path handles one check line per text line, and the block,
                            // wall and side are repeated on each line.
                            int numBloc = (int)ligneDecode[0];
                            if (listePhasesCombinaisons.Contains(numBloc))
                            {
                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }
                                int numEcran = (int)ligneDecode[1];

                                // The wall is chosen per line, so one block's lines can go to wall
                                // 1 and wall 2 under the same index.
                                ResultatsELUMISS result_kEcran = (ResultatsELUMISS)(numEcran == 1 ? result.resultatEcran1.ResultatsELU : result.resultatEcran2.ResultatsELU)[index];
                                if (result_kEcran.VerifBilanKranz.LignesVerifBilanKranz == null)
                                {
                                    result_kEcran.VerifBilanKranz.LignesVerifBilanKranz = new List<LigneVerifBilanKranz>();
                                }

                                // Uses the same side mapping as the binary path: column 2 equal to
                                // 1 means FLEXIBLE.
                                result_kEcran.VerifBilanKranz.coteMassif = (ligneDecode[2] == 1 ? KReaAction.EnumCoteParoi.FLEXIBLE : KReaAction.EnumCoteParoi.RIGIDE);


                                LigneVerifBilanKranz result_lignekRZ = new LigneVerifBilanKranz();
                                k0Tools.ChargeResultatsELUKRZ(result_lignekRZ, ligneDecode);
                                result_kEcran.VerifBilanKranz.LignesVerifBilanKranz.Add(result_lignekRZ);
                            }


                        }
                    }
                }


                
            }

        }
        /// <summary>
        /// Loads the ELU anchor forces from file.ok065 into each entry's dictionary, which is keyed
        /// by the project's anchor action.
        /// </summary>
        private void ChargeResultatsCombinaisonsAncragesELU(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            ZipEntry e1_ok065 = zip1.FindFirst(item => item.FileName == "file.ok065");
            
            using (var stream = new MemoryStream())
            {
                e1_ok065.Extract(stream);
                stream.Position = 0;


                if (estBinaire)
                {
                    int index = -1;
                    using (BinaryReader b = new BinaryReader(stream))
                    {
                        // The binary data is read in the order of the requested list, and each
                        // block fills the dictionaries at its list index.
                        foreach(int numbloc in listePhasesCombinaisons)
                        {
                            index++;
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ancrages = result.resultatEcran1.ResultatsELU[index].ResultatsEffortsAncrages;
                            // The wall 2 dictionary is null in SM projects, and the tool gets only
                            // wall 1 to fill.
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ancrages2 = (project.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.SM ? null : result.resultatEcran2.ResultatsELU[index].ResultatsEffortsAncrages);

                            k0Tools.ReadBinaryPhaseok1525(b, project, ancrages, ancrages2, numbloc);

                        }
                    }

                }
                else
                {

                    using (StreamReader s = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                    {
                        int numBlocPrec = 0;
                        int index = -1;
                        // The text path builds the project's anchor list once, so each line can be
                        // resolved to its KReaAction.
                        k0ListAncrageProjet listeDesAncrages = new k0ListAncrageProjet(project);

                        while (!s.EndOfStream)
                        {
                            double[] ligneDecode = k0Tools.getNextArrayFromStreamReader(s);

                            int numBloc = Convert.ToInt32(ligneDecode[0]);

                            if (listePhasesCombinaisons.Contains(numBloc))
                            {
                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }
                                int numEcran = Convert.ToInt32(ligneDecode[1]);
                                // Each line resolves to an anchor action and its force result. The
                                // action becomes the dictionary key.
                                Tuple<KReaAction, ResultatsEffortsAncrage> ancrageCourant = k0Tools.GetResultatAncrageFromok015Line(ligneDecode, listeDesAncrages);

                                // A wall value of 4 puts the same result object into both walls'
                                // dictionaries under the same key.
                                if (numEcran == 4)
                                {
                                    result.resultatEcran1.ResultatsELU[index].ResultatsEffortsAncrages.Add(ancrageCourant.Item1, ancrageCourant.Item2);
                                    result.resultatEcran2.ResultatsELU[index].ResultatsEffortsAncrages.Add(ancrageCourant.Item1, ancrageCourant.Item2);

                                }
                                else
                                {
                                    // For the other wall values, the wall is taken from which
                                    // project data owns the anchor's phase, not from the number on
                                    // the line.
                                    bool isEcran1 = (ancrageCourant.Item1.ParentPhase.ParentPhasage.ParentDonneesProjet.Equals(project.DonneesProjet1));
                                    (isEcran1 ? result.resultatEcran1.ResultatsELU : result.resultatEcran2.ResultatsELU)[index].ResultatsEffortsAncrages.Add(ancrageCourant.Item1, ancrageCourant.Item2);

                                }

                            }
                        }



                    }
                }

                

            }

        }


        #region "Synthese ELU" 


        /// <summary>
        /// Runs all three synthesis readers for every phase. Each reads its own file and casts
        /// entries to the type that its file describes.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseELU(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phaseMere)
        {
                ChargeResultatsCombinaisonsSyntheseELUMISS(zip1, result, listePhasesCombinaisons, phaseMere);
                ChargeResultatsCombinaisonsSyntheseELUMELD(zip1, result, listePhasesCombinaisons, phaseMere);
                ChargeResultatsCombinaisonsSyntheseELUMELF(zip1, result, listePhasesCombinaisons, phaseMere);
        }




        /// <summary>
        /// Loads the synthesis for non-console walls from file.ok061 into ResultatsELUMISS entries.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseELUMISS(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phaseMere)
        {
            int numBlocPrec = 0;
            int index = -1;
            ResultatsELU result_kEcran;


            ZipEntry e1_ok061 = zip1.FindFirst(item => item.FileName == "file.ok061");

            using (var stream = new MemoryStream())
            {
                e1_ok061.Extract(stream);
                stream.Position = 0;


                if (estBinaire)
                {
                    using (BinaryReader b = new BinaryReader(stream))
                    {

                        // The binary data is walked per requested block, wall 1 then wall 2, so
                        // the tool must consume exactly one block per wall from the shared reader.
                        foreach (int numPhaseCombinaison in listePhasesCombinaisons)
                        {
                            index++;
                            result_kEcran = result.resultatEcran1.ResultatsELU[index];

                            // The passive side comes from the ELS entry at the same index, which
                            // is why ELS loading must finish before ELU loading.
                            KReaAction.EnumCoteParoi coteButee = result.resultatEcran1.ResultatsELS[index].coteButee;
                            QuaviFen.Phase phaseCombinaison = project.DonneesProjet1.Phasage.Phases[phaseMere.NumeroPhase];
                            k0Tools.ChargeResultatsELU_ChargeTableauxok061(b, phaseCombinaison, result_kEcran, coteButee, QuaviFen.Constantes.ECRAN1, numPhaseCombinaison);

                            if (project.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DM)
                            {
                                phaseCombinaison = project.DonneesProjet2.Phasage.Phases[phaseMere.NumeroPhase];
                                result_kEcran = result.resultatEcran2.ResultatsELU[index];
                                coteButee = result.resultatEcran2.ResultatsELS[index].coteButee;
                                k0Tools.ChargeResultatsELU_ChargeTableauxok061(b, phaseCombinaison, result_kEcran, coteButee, QuaviFen.Constantes.ECRAN2, numPhaseCombinaison);
                            }



                        }
                    }

                }
                else
                {
                    using (StreamReader sr = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                    {
                        
                        while (!sr.EndOfStream)
                        {
                            // A text record spans two lines. Both are read before the block test,
                            // so skipped records stay aligned in pairs.
                            double[] ligne001 = k0Tools.getNextArrayFromStreamReader(sr);
                            double[] ligne002 = k0Tools.getNextArrayFromStreamReader(sr);

                            int numBloc = (int)ligne001[0];
                            int numEcran = (int)ligne001[1];
                            if (listePhasesCombinaisons.Contains(numBloc))
                            {

                                List<ResultatsELU> lstRenvoi = (numEcran == 1 ? result.resultatEcran1.ResultatsELU : result.resultatEcran2.ResultatsELU);

                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }

                                // The cast requires a ResultatsELUMISS entry at that index, so
                                // only records of non-console walls can be handled here.
                                k0Tools.Setok061LineToResultat(ligne001, ligne002, (ResultatsELUMISS)lstRenvoi[index]);

                            }

                        }
                    }



                }
            }
        }

        /// <summary>
        /// Loads one MEL synthesis variant from file.ok081 into ResultatsELUMEL entries.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseELUMELD(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phaseMere)
        {
            int numBlocPrec = 0;
            int index = -1;
            ResultatsELU result_kEcran;


            ZipEntry e1_ok081 = zip1.FindFirst(item => item.FileName == "file.ok081");
            using (var stream = new MemoryStream())
            {
                
                e1_ok081.Extract(stream);
                stream.Position = 0;

                if (estBinaire)
                {
                    using (BinaryReader b = new BinaryReader(stream))
                    {
                        // Walks the blocks in list order, and each block reads wall 1 and then, in
                        // DM projects, wall 2 from the same reader.
                        foreach (int numPhaseCombinaison in listePhasesCombinaisons)
                        {
                            index++;
                            result_kEcran = result.resultatEcran1.ResultatsELU[index];


                            QuaviFen.Phase phaseCombinaison = project.DonneesProjet1.Phasage.Phases[phaseMere.NumeroPhase];

                            k0Tools.ChargeResultatsELU_ChargeTableauxok081(b, phaseCombinaison, result_kEcran, QuaviFen.Constantes.ECRAN1, numPhaseCombinaison);

                            if (project.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DM)
                            {
                                phaseCombinaison = project.DonneesProjet2.Phasage.Phases[phaseMere.NumeroPhase];
                                result_kEcran = result.resultatEcran2.ResultatsELU[index];
                                k0Tools.ChargeResultatsELU_ChargeTableauxok081(b, phaseCombinaison, result_kEcran, QuaviFen.Constantes.ECRAN2, numPhaseCombinaison);

                            }
                        }

                    }
                }
                else
                {
                    using (StreamReader sr = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!sr.EndOfStream)
                        {
                            // A text record spans four lines, and all four are read before the
                            // block test so the next record starts on its first line.
                            double[] ligne001 = k0Tools.getNextArrayFromStreamReader(sr);
                            double[] ligne002 = k0Tools.getNextArrayFromStreamReader(sr);
                            double[] ligne003 = k0Tools.getNextArrayFromStreamReader(sr);
                            double[] ligne004 = k0Tools.getNextArrayFromStreamReader(sr);

                            int numBloc = (int)ligne001[0];
                            int numEcran = (int)ligne001[1];

                            if (listePhasesCombinaisons.Contains(numBloc))
                            {
                                List<ResultatsELU> lstRenvoi = (numEcran == 1 ? result.resultatEcran1.ResultatsELU : result.resultatEcran2.ResultatsELU);
                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }

                                // The cast requires a ResultatsELUMEL entry, created for console
                                // walls.
                                k0Tools.Setok081LineToResultat(ligne001, ligne002, ligne003, ligne004, (ResultatsELUMEL)lstRenvoi[index]);
                            }


                        }
                    }
                }



            }

        }






        /// <summary>
        /// Loads the other MEL synthesis variant from file.ok071. It is laid out like the ok081
        /// reader and uses the same four-line text records.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseELUMELF(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, QuaviFen.Phase phaseMere)
        {
            int numBlocPrec = 0;
            int index = -1;
            ResultatsELU result_kEcran;

            ZipEntry e1_ok071 = zip1.FindFirst(item => item.FileName == "file.ok071");
            using (var stream = new MemoryStream())
            {
                e1_ok071.Extract(stream);
                stream.Position = 0;

                if (estBinaire)
                {
                    using (BinaryReader b = new BinaryReader(stream))
                    {
                        foreach (int numPhaseCombinaison in listePhasesCombinaisons)
                        {
                            index++;
                            result_kEcran = result.resultatEcran1.ResultatsELU[index];


                            QuaviFen.Phase phaseCombinaison = project.DonneesProjet1.Phasage.Phases[phaseMere.NumeroPhase];

                            k0Tools.ChargeResultatsELU_ChargeTableauxok071(b, phaseCombinaison, result_kEcran, QuaviFen.Constantes.ECRAN1, numPhaseCombinaison);

                            if (project.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DM)
                            {
                                phaseCombinaison = project.DonneesProjet2.Phasage.Phases[phaseMere.NumeroPhase];
                                result_kEcran = result.resultatEcran2.ResultatsELU[index];
                                k0Tools.ChargeResultatsELU_ChargeTableauxok071(b, phaseCombinaison, result_kEcran, QuaviFen.Constantes.ECRAN2, numPhaseCombinaison);

                            }
                        }
                    }
                }
                else
                {
                    using (StreamReader sr = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                    {

                        while (!sr.EndOfStream)
                        {
                            // Four lines form one record here as well. Reading them together keeps
                            // unrequested records from shifting later ones.
                            double[] ligne001 = k0Tools.getNextArrayFromStreamReader(sr);
                            double[] ligne002 = k0Tools.getNextArrayFromStreamReader(sr);
                            double[] ligne003 = k0Tools.getNextArrayFromStreamReader(sr);
                            double[] ligne004 = k0Tools.getNextArrayFromStreamReader(sr);

                            int numBloc = (int)ligne001[0];
                            int numEcran = (int)ligne001[1];

                            if (listePhasesCombinaisons.Contains(numBloc))
                            {
                                List<ResultatsELU> lstRenvoi = (numEcran == 1 ? result.resultatEcran1.ResultatsELU : result.resultatEcran2.ResultatsELU);
                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }

                                k0Tools.Setok071LineToResultat(ligne001, ligne002, ligne003, ligne004, (ResultatsELUMEL)lstRenvoi[index]);
                            }


                        }
                    }



                }
            }
        }

        #endregion

        #region "Synthese ELS"

        /// <summary>
        /// Loads the ELS synthesis from file.ok013 into the ELS entries created by the tableaux
        /// step.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseELS(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {

            ZipEntry e1_ok013 = zip1.FindFirst(item => item.FileName == "file.ok013");

            using (var stream = new MemoryStream())
            {
                int numBlocPrec = 0;
                int index = -1;
                ResultatsELS ecrantemp;


                e1_ok013.Extract(stream);
                stream.Position = 0;
                if (estBinaire)
                {
                    using (BinaryReader b = new BinaryReader(stream))
                    {
                        bool isDM = project.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DM;

                        // In binary mode the block and wall of each read come from the requested
                        // list, not from the file.
                        foreach (int numBloc in listePhasesCombinaisons)
                        {
                            index++;

                            ecrantemp = result.resultatEcran1.ResultatsELS[index];
                            // The tool is told the block and wall it is expected to read and
                            // whether the data holds two walls.
                            k0Tools.ReadBinaryPhaseok13(b, ecrantemp, numBloc, QuaviFen.Constantes.ECRAN1, isDM);


                            if (isDM)
                            {
                                // The ELS entries for wall 2 were already added by the tableaux
                                // step, so the entry at the same index is filled here.
                                ecrantemp = result.resultatEcran2.ResultatsELS[index];
                                k0Tools.ReadBinaryPhaseok13(b, ecrantemp, numBloc, QuaviFen.Constantes.ECRAN2, isDM);
                            }


                        }

                    }
                }
                else
                {
                    stream.Position = 0;

                    using (StreamReader s = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!s.EndOfStream)
                        {
                            double[] ligneDecode = k0Tools.getNextArrayFromStreamReader(s);

                            // In text mode the index advances on each new requested block. Both
                            // walls of a block share that index, so the file must list the blocks
                            // in the requested order.
                            int numBloc = (int)ligneDecode[0];
                            int numEcran = (int)ligneDecode[1];
                            if (listePhasesCombinaisons.Contains(numBloc))
                            {
                                List<ResultatsELS> lstRenvoi = (numEcran == 1 ? result.resultatEcran1.ResultatsELS : result.resultatEcran2.ResultatsELS);

                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }

                                ResultatsELS result_kEcran = lstRenvoi[index];


                                k0Tools.Setok013LineToResultat(ligneDecode, result_kEcran);

                            }


                        }
                    }
                }
            }
        }



        /// <summary>
        /// Loads the ELS anchor forces from file.ok015, using the same rules as the ELU anchor
        /// reader.
        /// </summary>
        private void ChargeResultatsCombinaisonsAncragesELS(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            ZipEntry e1_ok015 = zip1.FindFirst(item => item.FileName == "file.ok015");

            using (var stream = new MemoryStream())
            {
                e1_ok015.Extract(stream);
                stream.Position = 0;

                if (estBinaire)
                {

                    int index = -1;
                    bool isDM = project.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DM;
                    using (BinaryReader b = new BinaryReader(stream))
                    {
                        // The reader is shared across blocks in list order, so each block's data
                        // must follow the one before it.
                        foreach (int numbloc in listePhasesCombinaisons)
                        {
                            index++;
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ancrages = result.resultatEcran1.ResultatsELS[index].ResultatsEffortsAncrages;
                            // The wall 2 dictionary is passed only in DM projects, and null
                            // otherwise.
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ancrages2 = (isDM ? result.resultatEcran2.ResultatsELS[index].ResultatsEffortsAncrages : null);

                            k0Tools.ReadBinaryPhaseok1525(b, project, ancrages, ancrages2, numbloc);

                        }
                    }

                }
                else
                {
                    using (StreamReader s = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                    {
                        int numBlocPrec = 0;
                        int index = -1;
                        k0ListAncrageProjet listeDesAncrages = new k0ListAncrageProjet(project);

                        while (!s.EndOfStream)
                        {
                            double[] ligneDecode = k0Tools.getNextArrayFromStreamReader(s);

                            int numBloc = Convert.ToInt32(ligneDecode[0]);

                            if (listePhasesCombinaisons.Contains(numBloc))
                            {

                                if (numBloc != numBlocPrec)
                                {
                                    index++;
                                    numBlocPrec = numBloc;
                                }
                                int numEcran = Convert.ToInt32(ligneDecode[1]);
                                Tuple<KReaAction, ResultatsEffortsAncrage> ancrageCourant = k0Tools.GetResultatAncrageFromok015Line(ligneDecode, listeDesAncrages);


                                // A wall value of 4 adds the same result object to both walls
                                // under the same anchor key.
                                if (numEcran == 4)
                                {
                                    result.resultatEcran1.ResultatsELS[index].ResultatsEffortsAncrages.Add(ancrageCourant.Item1, ancrageCourant.Item2);
                                    result.resultatEcran2.ResultatsELS[index].ResultatsEffortsAncrages.Add(ancrageCourant.Item1, ancrageCourant.Item2);

                                }
                                else
                                {

                                    // Otherwise, the anchor's owning project data decides the
                                    // wall: DonneesProjet1 means wall 1, and anything else means
                                    // wall 2.
                                    bool isEcran1 = (ancrageCourant.Item1.ParentPhase.ParentPhasage.ParentDonneesProjet.Equals(project.DonneesProjet1));
                                    (isEcran1 ? result.resultatEcran1.ResultatsELS : result.resultatEcran2.ResultatsELS)[index].ResultatsEffortsAncrages.Add(ancrageCourant.Item1, ancrageCourant.Item2);
                                }

                            }
                        }



                    }

                }

            }


        }


        #endregion

        /// <summary>
        /// Decides whether the result files are binary and creates the ELS entries with their
        /// lines. Every other reader depends on both outcomes.
        /// </summary>
        private void ChargeResultatsCombinaisonsTableauxELS(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            // Reset on every load, so a text archive read after a binary one is not taken as
            // binary.
            estBinaire = false;
            ZipEntry e1_ok011 = zip1.FindFirst(item => item.FileName == "file.ok011");

            using (var stream = new MemoryStream())
            {

                e1_ok011.Extract(stream);
                stream.Position = 0;


                // leaveOpen keeps the memory stream usable after the binary reader is disposed, so
                // the text path below can rewind and read it again.
                using (BinaryReader b = new BinaryReader(stream, Encoding.UTF8, true))
                {
                    bool isDM = project.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DM;
                    b.BaseStream.Seek(0, SeekOrigin.Begin);
                    // The first two 16-bit fields, or four in DM projects, are read only to move
                    // past them. The next two fields must both equal 1 for the file to be treated
                    // as binary.
                    Int16 i = b.ReadInt16();
                    i = b.ReadInt16();
                    if (isDM)
                    {
                        i = b.ReadInt16();
                        i = b.ReadInt16();
                    }
                    Int16 val = b.ReadInt16();
                    i = b.ReadInt16();

                    if (val == 1 && i == 1)
                    {
                        estBinaire = true;
                        // Each requested block gets a new wall 1 entry, plus a wall 2 entry in DM
                        // projects. The reader continues from the end of the header, block after
                        // block.
                        foreach (int numBloc in listePhasesCombinaisons)
                        {
                            
                            result.resultatEcran1.ResultatsELS.Add(new ResultatsELS());
                            result.resultatEcran1.ResultatsELS[result.resultatEcran1.ResultatsELS.Count-1].LignesResultats = k0Tools.ReadBinaryPhaseok11(b, numBloc, QuaviFen.Constantes.ECRAN1, (bool)isDM);
                            if (isDM)
                            {
                                result.resultatEcran2.ResultatsELS.Add(new ResultatsELS());
                                result.resultatEcran2.ResultatsELS[result.resultatEcran2.ResultatsELS.Count - 1].LignesResultats = k0Tools.ReadBinaryPhaseok11(b, numBloc, QuaviFen.Constantes.ECRAN2, (bool)isDM);
                            }
                        }
                        
                    }
                }


                // The text fallback runs when the header check fails. Nothing was added to the
                // lists in that case.
                if (!estBinaire)
                {
                    // Rewinds past the bytes consumed by the header check.
                    stream.Position = 0;

                    using (StreamReader s = new StreamReader(stream,Encoding.GetEncoding("Windows-1252")))
                    {
                        int numBlocPrec = 0;
                        int numEcran = 0;
                        // This placeholder is replaced as soon as the first requested line
                        // arrives, because numBlocPrec starts at 0.
                        ResultatsELS ecrantemp = new ResultatsELS();
                        while (!s.EndOfStream)
                        {
                            double[] ligneDecode = k0Tools.getNextArrayFromStreamReader(s);

                            int numBloc = Convert.ToInt32(ligneDecode[0]);
                            int numEcranCourant = Convert.ToInt32(ligneDecode[1]);

                            if (listePhasesCombinaisons.Contains(numBloc))
                            {
                                List<ResultatsELS> lstRenvoi = (numEcranCourant == 1 ? result.resultatEcran1.ResultatsELS : result.resultatEcran2.ResultatsELS);


                                // A new entry starts on a new block or when the wall switches to
                                // 2. For lines with block 5 on wall 1, then block 5 on wall 2,
                                // then block 7 on wall 1, this adds one wall 1 entry, then one
                                // wall 2 entry, then a second wall 1 entry.
                                if (numBloc != numBlocPrec || (numEcran != numEcranCourant && numEcranCourant == 2))
                                {
                                    lstRenvoi.Add(new ResultatsELS());
                                    ecrantemp = lstRenvoi[lstRenvoi.Count-1];
                                    numBlocPrec = numBloc;
                                    numEcran = numEcranCourant;
                                }


                                // Columns 4 to 23 and 26 become the line's values, and 9 and 10
                                // are taken as integers. Columns 24 and 25 are not used.
                                ecrantemp.LignesResultats.Add(new LigneResultatsELS(ligneDecode[4], ligneDecode[5], ligneDecode[6], ligneDecode[7], ligneDecode[8], Convert.ToInt32(ligneDecode[9]), Convert.ToInt32(ligneDecode[10]), ligneDecode[11], ligneDecode[12], ligneDecode[13], ligneDecode[14], ligneDecode[15], ligneDecode[16], ligneDecode[17], ligneDecode[18], ligneDecode[19], ligneDecode[20], ligneDecode[21], ligneDecode[22], ligneDecode[23], ligneDecode[26]));

                            }


                        }
                    }
                }


            }
        }



    }
}
