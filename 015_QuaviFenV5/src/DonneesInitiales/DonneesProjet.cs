/*
 * Stores the initial soil layers, initial water level, screen properties and phasing of one
 * screen, and derives from them, per phase and per side, soil stacks, water levels and summary
 * result rows. AddSoil, the CouchesSol setter and CheckIntegrity keep the initial layers sorted by
 * top level and numbered from 1, while InsertCouchesSol and RemoveSoil only renumber.
 * GetListeSols, GetGeometrieSol and GetListeSolsActifs replay the actions of the phases returned
 * by GetAllParentPhases over those layers, applying soil redefinitions, backfills and excavations.
 * GetListeSols hands back the stored Soil objects, while GetGeometrieSol edits clones. After XML
 * loading, UpdateReferencesAfterProjectLoad restores the parent links that the serializer skips.
 * GetListResultatsSynthese builds one summary row per phase with results, plus combination rows
 * and a final totals row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using QuaviFen.ConvertibleData;
using QuaviFen.Printing;
using QuaviFen.Printing.LineToPrintWizards;
using QuaviFen.Serialization;
using QuaviFen.Actions;
using QuaviFen.Assistants;
using QuaviFen.CasDeCharges;
using QuaviFen.Localization;
using QuaviFen.Resultats;
using static QuaviFen.Actions.KReaAction;

namespace QuaviFen.DonneesInitiales
{
    /// <summary>
    /// Project-level data for one screen. ParentProject supplies the level comparisons
    /// (Point1Est... methods), the options and the localizer, so most queries need it set. The
    /// Phasage and ProprietesEcran setters point their ParentDonneesProjet back at this instance.
    /// The three events implement the IEventSource contract.
    /// </summary>
    public class DonneesProjet : IEventSource<DonneesProjet>, ITransposable
    {
        #region Attributs privés
        /// <summary>
        /// Initial soil layers, kept in the order set by Soil.CompareSoilDataByNiveauToit so that
        /// index 0 is the layer whose top is compared first. Each layer's Numero mirrors its
        /// position plus one.
        /// </summary>
        private List<Soil> _couchesSol;
        #endregion
        #region Attributs publics
        #region Attributs parents
        /// <summary>
        /// Référence au Projet parent
        /// </summary>
        [XmlIgnore]
        public Project ParentProject { get; set; }
        #endregion
        /// <summary>
        /// Proprietes écran
        /// </summary>
        private ProprietesEcran proprietesEcran;
        /// <summary>
        /// Assigning a value also sets that object's ParentDonneesProjet to this instance, so the
        /// value must not be null.
        /// </summary>
        public ProprietesEcran ProprietesEcran
        {
            get
            {
                return proprietesEcran;
            }
            set
            {
                proprietesEcran = value;
                // The back-link is written on the incoming object, so sharing one ProprietesEcran
                // between two DonneesProjet moves its parent to the last owner.
                value.ParentDonneesProjet = this;
            }
        }
        #region Gestion Sols
        /// <summary>
        /// Ajoute un sol aux données du projet (couches de sol initiales)
        /// </summary>
        /// <param name="soil">Sol</param>
        public void AddSoil(Soil soil)
        {
            // Every addition re-sorts the whole list and renumbers it, so the caller's position is
            // not kept. A soil added with a high top can end up at index 0 with Numero 1.
            _couchesSol.Add(soil);
            // On reclasse les sols avec un comparateur externe
            SortSoilAndCalculateIndexes();
        }

        /// <summary>
        /// Classe par ordre de profondeur les couches de sol et met à jour les numeros
        /// </summary>
        private void SortSoilAndCalculateIndexes()
        {
            // On reclasse les sols avec un comparateur externe
            _couchesSol.Sort((Soil a, Soil b) => Soil.CompareSoilDataByNiveauToit(ParentProject, a, b));
            // Renumbering must follow the sort because Numero is derived from list position, not
            // from the soil's own data.
            CalculateSoilIndexes();
        }

        /// <summary>
        /// Calcule les indices de couches des sols dans la liste
        /// </summary>
        private void CalculateSoilIndexes()
        {
            // Numbers are 1-based in list order. Three layers get Numero 1, 2 and 3, and an empty
            // list changes nothing.
            int currentIndex = 1;
            foreach (Soil soil in _couchesSol)
            {
                soil.Numero = currentIndex;
                currentIndex++;
            }
        }
        #endregion
        /// <summary>
        /// Couches de sol
        /// </summary>
        public List<Soil> CouchesSol
        {
            get
            {
                return _couchesSol;
            }
            set
            {
                // The assigned list instance itself is kept and sorted in place, so the caller's
                // list is reordered and its soils renumbered too.
                _couchesSol = value;
                SortSoilAndCalculateIndexes();
            }
        }

        /// <summary>
        /// Backing field for Phasage. The getter returns it unchanged, and the setter also sets the
        /// phasing's ParentDonneesProjet.
        /// </summary>
        private Phasage _Phasage;
        /// <summary>
        /// Phasage
        /// </summary>
        public Phasage Phasage
        {
            get
            {
                return _Phasage;
            }
            set
            {
                _Phasage = value;
                // The setter dereferences the new value, so Phasage cannot be set to null.
                _Phasage.ParentDonneesProjet = this;
            }
        }
        #endregion
        #region used in Interop
        /// <summary>
        /// Niveau de la nappe initiale
        /// </summary>
        public Data NiveauPhreatique { get; set; }
        #endregion

        #region Propriétés complémentaires
        /// <summary>
        /// Not serialized and recomputed on every read by scanning all phases.
        /// </summary>
        [XmlIgnore]
        public bool HasKranzResult
        {
            get
            {
                // Returns true at the first phase whose ELU result is a ResultatsELUMISS carrying
                // a VerifBilanKranz with at least one line. Phases with ELS-only results, MEL
                // results or no ELU result are skipped.
                foreach (Phase aPhase in Phasage.GetPhasesOrderedByBranchHierarchy())
                {
                    if (aPhase.ResultatsELU is ResultatsELUMISS)
                    {
                        var resElu = aPhase.ResultatsELU as ResultatsELUMISS;
                        if (resElu.VerifBilanKranz != null && resElu.VerifBilanKranz.LignesVerifBilanKranz.Count > 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        #endregion

        #region Constructeurs
        /// <summary>
        /// Constructeur complet de la classe
        /// </summary>
        private DonneesProjet()
        {
            // Phasage is built first and both setters run here, so the back-links exist before
            // anything else reads them. The soil list starts empty rather than null.
            Phasage = new Phasage(this);
            ProprietesEcran = new ProprietesEcran();
            _couchesSol = new List<Soil>();
            // The initial water level starts as an empty Data named "zw" of type DistanceCote,
            // with no value assigned here.
            NiveauPhreatique = new Data("zw", EnumDataType.DistanceCote, false);
        }

        /// <summary>
        /// Delegates entirely to the phasing, and nothing in the soil layers is changed.
        /// </summary>
        internal void InverseActions()
        {
            Phasage.InverseAction();
        }

        /// <summary>
        /// Passes the same reference value to the water level, phasing, screen properties and each
        /// initial layer in turn. Backfill and redefined soils held by actions are reached only
        /// through Phasage.Transpose.
        /// </summary>
        public void Transpose(double refValue)
        {
            NiveauPhreatique.Transpose(refValue);

            Phasage.Transpose(refValue);
            ProprietesEcran.Transpose(refValue);

            foreach (Soil s in CouchesSol)
            {
                s.Transpose(refValue);
            }
        }

        /// <summary>
        /// Constructeur avec params
        /// </summary>
        /// <param name="project">Parent</param>
        public DonneesProjet(Project project) : this()
        {
            // Chains to the private constructor first, so defaults and back-links are in place
            // before ParentProject is assigned.
            ParentProject = project;
        }
        #endregion

        #region Méthodes publiques
        /// <summary>
        /// Forwards event-source initialization to the phasing only.
        /// </summary>
        public void InitSource()
        {
            Phasage.InitSource();
        }
        /// <summary>
        /// Verifie la cohérence des données initiales
        /// </summary>
        /// <returns>true si les niveaux de sol initiaux sont identiques des deux côtés</returns>
        public bool CheckSoilPhaseInitial()
        {
            bool IsOk = true;
            // Returns true when there are no phases. Otherwise it compares the left and right top
            // levels at the initial phase as returned by GetNiveauSolDroitEcran.
            if (ParentProject.PhasesCount > 0)
            {
                // Vérif que la décaissement est symétrique
                Data z1 = GetNiveauSolDroitEcran(EnumCoteParoi.Gauche, Phasage.InitialPhase, true, true);
                Data z2 = GetNiveauSolDroitEcran(EnumCoteParoi.Droite, Phasage.InitialPhase, true, true);
                // Exact double comparison. Levels 2.0 and 2.0000001 count as different.
                IsOk = z1.Value == z2.Value;
            }
            return IsOk;
        }

        /// <summary>
        /// Verifie la cohérence des données initiales
        /// </summary>
        /// <returns>true si la nappe initiale est symétrique ou absente</returns>
        public bool CheckWaterPhaseInitial()
        {
            // Vérif que la nappe de calcul est symétrique ou absente
            bool IsOk = true;
            // Uses the last hydraulic action up to index 0 of the ordered phase list on each side,
            // matched by exact side value, so actions recorded for GaucheEtDroite are not picked
            // here.
            ActionHydraulique HydraulicActionG = GetLastActionDutype<ActionHydraulique>(EnumActions.ActionHydraulique, EnumCoteParoi.Gauche, 0);
            ActionHydraulique HydraulicActionD = GetLastActionDutype<ActionHydraulique>(EnumActions.ActionHydraulique, EnumCoteParoi.Droite, 0);
            // Both absent gives true, both present defers to IsIdenticalTo, and exactly one
            // present falls through to false.
            if (HydraulicActionD == null && HydraulicActionG == null)
                return true;
            else if (HydraulicActionD != null && HydraulicActionG != null)
                return HydraulicActionD.IsIdenticalTo(HydraulicActionG);
            IsOk = false;
            return IsOk;
        }

        /// <summary>
        /// Réaffecte les références parents dans les données après le chargement du projet
        /// </summary>
        public void UpdateReferencesAfterProjectLoad()
        {
            // XML loading leaves ParentPhasage, ParentPhase and soil cross-references unset, so
            // this walks every phase and action to relink them. It should run once the phasing is
            // loaded, and before any code that follows those parents.
            foreach (Phase lePhase in _Phasage.Phases)
            {
                lePhase.ParentPhasage = _Phasage;
                foreach(KReaAction kAction in lePhase.Actions)
                {
                    kAction.ParentPhase = lePhase;
                    // A redefinition's SolAModifier is swapped for the matching instance from the
                    // soil list of its own phase and side. That makes it the same object the soil
                    // stacks contain, not a deserialized duplicate.
                    if(kAction is ActionRedefinitionCouchesSols && ((ActionRedefinitionCouchesSols)kAction).SolAModifier != null)
                    {
                        // Relie les propriétés de sols entre elles
                        var listeSols = GetListeSols(kAction.CoteApplication, lePhase, true, true, false, null);
                        foreach(Soil sol in listeSols)
                        {
                            if(sol.Identifiant == ((ActionRedefinitionCouchesSols)kAction).SolAModifier.Identifiant)
                            {
                                ((ActionRedefinitionCouchesSols)kAction).SolAModifier = sol;
                            }
                        }
                    }
                }
                // Result objects relink themselves against the phasing. Either one may be null
                // when the phase has no results.
                lePhase.ResultatsELS?.UpdateReferencesAfterProjectLoad(Phasage);
                lePhase.ResultatsELU?.UpdateReferencesAfterProjectLoad(Phasage);
            }

            // Envelope lists may be absent, and each result in them is relinked the same way as
            // per-phase results.
            if (_Phasage.ResultatsEnveloppesELS != null)
            {
                foreach (var res in _Phasage.ResultatsEnveloppesELS)
                {
                    res.UpdateReferencesAfterProjectLoad(Phasage);
                }
            }

            if (_Phasage.ResultatsEnveloppesELU != null)
            {
                foreach (var res in _Phasage.ResultatsEnveloppesELU)
                {
                    res.UpdateReferencesAfterProjectLoad(Phasage);
                }
            }
        }
        /// <summary>
        /// Replaces this instance's initial layers with copies of the source's and copies its water
        /// level. A null source leaves everything unchanged.
        /// </summary>
        public void CopySoilsAndWaterLevelFrom(DonneesProjet source, bool copieIdentifiantsSols)
        {
            if (source == null)
                return;
            // Clearing first means the final list holds only the copied layers. An empty source
            // leaves no layers at all.
            _couchesSol.Clear();
            Soil nouveauSol;

            foreach (Soil autreSol in source.CouchesSol)
            {
                nouveauSol = new Soil();
                // A fresh Soil is filled with CopyFrom, so later edits to either project's layers
                // do not affect the other.
                nouveauSol.CopyFrom(autreSol, true, true);
                if (copieIdentifiantsSols)
                {
                    // Identifiers are carried over only on request. Without them, redefinition
                    // actions that target the source's soils by identifier will not match these
                    // copies.
                    nouveauSol.Identifiant = autreSol.Identifiant;
                }
                // AddSoil re-sorts after each insertion, so copying n layers sorts n times and the
                // result follows this project's comparer.
                AddSoil(nouveauSol);
            }
            // The source's water level is copied into the existing NiveauPhreatique object instead
            // of replacing it.
            NiveauPhreatique.CopyFrom(source.NiveauPhreatique);
        }

        #region Check integrity
        /// <summary>
        /// Retourne true si le projet est recevable
        /// </summary>
        /// <param name="firstErrorSoil">Premier sol en erreur</param>
        /// <returns></returns>
        public bool CheckIntegrity(out Soil firstErrorSoil)
        {
            // Always assigned before returning. It stays null when every layer passes its own
            // check, even if the result is false because of the water level or an empty list.
            firstErrorSoil = null;
            // An empty layer list already makes the result false, but the water-level check below
            // still runs and can add messages.
            bool isOk = _couchesSol.Count > 0;
            // On revérifie le tableau des couches de sol
            SortSoilAndCalculateIndexes();
            // The list is sorted and renumbered just before this loop, so each soil is checked
            // against the full, ordered list with current numbers. The first failing soil in that
            // order is reported.
            foreach(Soil s in _couchesSol)
            {
                if(!s.CheckIntegrity(ParentProject, _couchesSol, true))
                {
                    isOk = false;
                    // Later failures keep the result false but do not replace the first reported
                    // soil.
                    if (firstErrorSoil == null)
                    {
                        firstErrorSoil = s;
                    }
                }
            }
            // Verifier si la nappe est valide
            Data CheckedData = DataHelper.CheckDataFormat(NiveauPhreatique, null, "");
            // A null or void normalized water level makes the project invalid without any
            // project-level check.
            if (!DataHelper.IsNullOrVoid(CheckedData))
            {
                // The normalized value overwrites the stored level before the project checks it,
                // so the check also persists the reformatted value.
                NiveauPhreatique.CopyFrom(CheckedData);
                if (!ParentProject.CheckNiveau(CheckedData, out string errorMsg))
                {
                    // The project's message is added to the water level's ErrorMessages list and
                    // the result turns false.
                    NiveauPhreatique.ErrorMessages.Add(errorMsg);
                    isOk = false;
                }
            }
            else
            {
                isOk = false;
            }

            return isOk;
        }
        #endregion

        /// <summary>
        /// Retourne les résultats synthèse
        /// </summary>
        /// <param name="forElu">true pour rechercher les resultats ELU</param>
        /// <param name="includeCombination">true pour inclure les cas de charges cumulés</param>
        /// <param name="combinaisonDecoder">fournisseur des resultats cumulatif à inclure</param>
        /// <returns></returns>
        public List<LigneResultatSynthese> GetListResultatsSynthese(bool forElu, bool includeCombination = false, ICombinaisonsDecoder combinaisonDecoder = null)
        {
            // Empty when the project has no phases. Otherwise it holds one row per phase with
            // results, followed by that phase's combination rows when requested, and a totals row
            // last.
            var ret = new List<LigneResultatSynthese>();

            if (ParentProject.PhasesCount > 0)
            {
                int indice = 0;
                
                var DemaxEnTete = new Data();
                var DemaxElu = new Data();
                var MmaxElu = new Data();
                var NmaxElu = new Data();
                var VmaxElu = new Data();
                var RapportButee = new Data();
                var MmaxDesignElu = new Data();
                var NmaxDesignElu = new Data();
                var VmaxDesignElu = new Data();

                // Keys are anchor actions, values are empty placeholders from
                // ResultatsEffortsAncrage.GetEmpty. Every row is seeded with an entry for every
                // anchor found in any phase, so the per-anchor maximum below never misses a key.
                var LstActionsAncrages = new SerializableDictionary<KReaAction, ResultatsEffortsAncrage>();
                // On recherche d'abord la liste des verrinages lesquels doivent exister en tant qu'indépendant dans toutes les phases
                foreach (var phase in Phasage.GetPhasesOrderedByBranchHierarchy())
                {
                    // The phase at index 0 of the phasing list is skipped here and in the row
                    // loop, so it never produces a row.
                    if(phase.IndexInPhasageList != 0)
                    {
                        if (forElu == false)
                        {
                            var resELS = phase.ResultatsELS;

                            if (phase.HasResults(ParentProject.ProjectOptions.EffectuerVerificationsELU) && resELS.ResultatsEffortsAncrages != null)
                            {
                                foreach (var rek in resELS.ResultatsEffortsAncrages)
                                {
                                    if (LstActionsAncrages.ContainsKey(rek.Key) == false)
                                    {
                                        // Only the first occurrence of an anchor creates its
                                        // placeholder, and later phases never overwrite it.
                                        LstActionsAncrages.Add(rek.Key, ResultatsEffortsAncrage.GetEmpty(rek.Value));
                                    }
                                }
                            }
                        }
                        else // donc forElu == true
                        {
                            var resELU = phase.ResultatsELU;

                            if (phase.HasResults(ParentProject.ProjectOptions.EffectuerVerificationsELU) && resELU.ResultatsEffortsAncrages != null)
                            {
                                foreach (var rek in resELU.ResultatsEffortsAncrages)
                                {
                                    if (LstActionsAncrages.ContainsKey(rek.Key) == false)
                                    {
                                        LstActionsAncrages.Add(rek.Key, ResultatsEffortsAncrage.GetEmpty(rek.Value));
                                    }
                                }
                            }
                        }
                    }
                    
                }

                // Second pass in the same branch order. Only phases that report results under the
                // project's ELU option produce rows, numbered by their IndexInOrderedPhaseList.
                foreach (var phase in Phasage.GetPhasesOrderedByBranchHierarchy())
                {
                    if (phase.IndexInPhasageList != 0 && phase.HasResults(ParentProject.ProjectOptions.EffectuerVerificationsELU))
                    {
                        var lrs = GetLigneResultatSynthese(forElu, phase.IndexInOrderedPhaseList, phase.ResultatsELS, phase.ResultatsELU, LstActionsAncrages);
                        // Running extremes across phase rows. Each call passes the current total
                        // and the row's value, and the returned Data becomes the new total.
                        DemaxEnTete = DataHelper.GetMinOrMaxData(DemaxEnTete, lrs.DeplacementEnTete, true);
                        DemaxElu = DataHelper.GetMinOrMaxData(DemaxElu, lrs.DeplacementMax, true);
                        MmaxElu = DataHelper.GetMinOrMaxData(MmaxElu, lrs.MomentMax, true);
                        NmaxElu = DataHelper.GetMinOrMaxData(NmaxElu, lrs.NormalMax, true);
                        VmaxElu = DataHelper.GetMinOrMaxData(VmaxElu, lrs.EffortTranchantMax, true);
                        // The butée ratio is the only total folded with the flag false, so it
                        // keeps the opposite extreme from the other quantities.
                        RapportButee = DataHelper.GetMinOrMaxData(RapportButee, lrs.RapportButee, false);
                        MmaxDesignElu = DataHelper.GetMinOrMaxData(MmaxDesignElu, lrs.ValeurCalculMomentMax, true);
                        NmaxDesignElu = DataHelper.GetMinOrMaxData(NmaxDesignElu, lrs.ValeurCalculNormalMax, true);
                        VmaxDesignElu = DataHelper.GetMinOrMaxData(VmaxDesignElu, lrs.ValeurCalculEffortTranchantMax, true);
                        // The phase row is added before its combination rows, which keeps them
                        // grouped under their phase.
                        ret.Add(lrs);

                        // On ajout après si le besoin est présent, les lignes pour la combinaison
                        if (includeCombination)
                        {
                            // When combinations are disabled the list is empty and no combination
                            // rows are added, but the decoder is still queried below.
                            List<Combinaison> list = ParentProject.ProjectOptions.CombinaisonsDeCharges.IsEnabled
                                ? ParentProject.ProjectOptions.CombinaisonsDeCharges.GetCombinaisonsDemandeesForPhase(phase.IndexInOrderedPhaseList)
                                : new List<Combinaison>();
                            // combinaisonDecoder is dereferenced whenever includeCombination is
                            // true, so a caller asking for combinations must supply one.
                            ResultatsCombinaisons resComb = combinaisonDecoder.GetResultatsCombinaisonsForPhase(Phasage.GetPhasesOrderedByBranchHierarchy()[phase.IndexInOrderedPhaseList]);
                            // Screen 1 or screen 2 results are chosen by whether this instance is
                            // the project's DonneesProjet1.
                            ResultatsCombinaisonsEcran resultatEcranEnCours = ParentProject.DonneesProjet1 == this ? resComb.ResultatEcran1 : resComb.ResultatEcran2;
                            for (int j = 0; j < list.Count; j++)
                            {
                                // The j-th requested combination is paired by position with the
                                // j-th ELS and ELU results, so both result lists must be at least
                                // as long as the combination list. Combination rows do not feed
                                // the totals computed above.
                                var lrsc = GetLigneResultatSynthese(forElu, phase.IndexInOrderedPhaseList,
                                    resultatEcranEnCours.ResultatsELS[j],
                                    resultatEcranEnCours.ResultatsELU[j],
                                    LstActionsAncrages);
                                lrsc.NumeroCombinaison = list[j].Numero;
                                ret.Add(lrsc);
                            }
                        }
                    }
                }


                // On met à jour les data d'ancrages à leur valeur max.
                SerializableDictionary<QuaviFen.Actions.KReaAction, ResultatsEffortsAncrage> Actionsancrages = new SerializableDictionary<KReaAction, ResultatsEffortsAncrage>();
                // The totals dictionary starts as a copy of the placeholder dictionary, so every
                // anchor key exists before its value is replaced.
                foreach (var rek in LstActionsAncrages)
                {
                    Actionsancrages.Add(rek.Key, rek.Value);
                }
                // For each anchor, GetMax is chained over every row, combination rows included,
                // starting from null. Three rows give max(max(max(null, r1), r2), r3).
                foreach (var rek in LstActionsAncrages.Keys)
                {
                    ResultatsEffortsAncrage resMax = null;
                    foreach (var l in ret)
                    {
                        // Each row's ListEffortsAncrages holds every key, because
                        // GetLigneResultatSynthese starts from the placeholder dictionary.
                        resMax = l.ListEffortsAncrages[rek].GetMax(resMax);
                    }
                    Actionsancrages[rek] = resMax;
                }

                // Totaux
                LigneResultatSynthese ligne =
                    new LigneResultatSynthese(indice, DemaxEnTete, DemaxElu, MmaxElu, NmaxElu, VmaxElu, RapportButee, MmaxDesignElu, NmaxDesignElu, VmaxDesignElu, Actionsancrages);
                // The totals row uses phase number 0 and is always last, so a caller can tell it
                // apart by its position.
                ret.Add(ligne);

            }
            return ret;
        }

        private LigneResultatSynthese GetLigneResultatSynthese(bool forElu, int numeroPhase, ResultatsELS resultatsEls, ResultatsELU resultatsElu, SerializableDictionary<KReaAction, ResultatsEffortsAncrage> dicEffortsAncragesSrc)
        {
            // Builds one summary row from one pair of ELS and ELU results. The head displacement
            // defaults to 0, while the other values start as empty Data and stay empty if no
            // branch fills them.
            var DemaxEnTete = new Data("d", 0.0, EnumDataType.PetiteDistance, false);
            var DemaxElu = new Data();
            var MmaxElu = new Data();
            var NmaxElu = new Data();
            var VmaxElu = new Data();
            var RapportButee = new Data();
            ResultatsELU.EnumTypeResultatELU MmaxEluType = ResultatsELU.EnumTypeResultatELU.MEL;
            var MmaxDesignElu = new Data();
            var NmaxDesignElu = new Data();
            var VmaxDesignElu = new Data();
            bool defButOk = false;
            var rTotale = new Data();
            bool BilanKranzOk = true;
            var LstActionsancrages = new SerializableDictionary<KReaAction, ResultatsEffortsAncrage>();
            
            // Copy of the placeholder dictionary, so every anchor keeps an entry even when it is
            // inactive in this phase.
            foreach (var dic in dicEffortsAncragesSrc)
            {
                LstActionsancrages.Add(dic.Key, dic.Value);
            }

            if (forElu == false)
            {
                // numeroPhase indexes the branch-ordered phase list, matching the
                // IndexInOrderedPhaseList the caller passes.
                var phase = Phasage.GetPhasesOrderedByBranchHierarchy()[numeroPhase];

                if (resultatsEls.ResultatsEffortsAncrages != null)
                foreach (var rek in resultatsEls.ResultatsEffortsAncrages)
                {
                    // An anchor's result replaces its placeholder only when an action of the same
                    // type and number is active at this phase, so inactive anchors keep the empty
                    // value.
                    if (Phasage.GetActionsActivesAtPhase(rek.Key.TypeAction, phase, true, null).Any(n => n.NumeroAction == rek.Key.NumeroAction))
                    {
                        LstActionsancrages[rek.Key] = rek.Value;
                    }
                }

                // The head displacement is taken from the first result line in list order whose
                // displacement is non-zero and not void. If every line is 0 it stays 0.
                var tmp = resultatsEls.LignesResultats.Find(n => n.Deplacement.Value != 0);
                if (tmp != null && !tmp.Deplacement.IsVoid)
                {
                    DemaxEnTete.Value = tmp.Deplacement.Value;
                }

                // In the ELS branch, the displacement and the characteristic moment, normal and
                // shear maxima fill the non-design fields, and the design fields stay empty.
                foreach (LigneResultatsELS ligne in resultatsEls.LignesResultats)
                {
                    DemaxElu = DataHelper.GetMinOrMaxData(DemaxElu, ligne.Deplacement, true);
                    MmaxElu = DataHelper.GetMinOrMaxData(MmaxElu, ligne.ValeurCaracteristiqueMomentFlechissant, true);
                    NmaxElu = DataHelper.GetMinOrMaxData(NmaxElu, ligne.ValeurCaracteristiqueEffortNormal, true);
                    VmaxElu = DataHelper.GetMinOrMaxData(VmaxElu, ligne.ValeurCaracteristiqueEffortTranchant, true);
                }

                // The ratio is taken as stored in the ELS results, not computed from the lines.
                RapportButee = resultatsEls.RapportDesButeesCaracteristiques;
            }
            else
            {
                // resultatsElu is not required in this branch. A null value, or a type other than
                // MEL or MISS, yields a row with default ELU fields, type MEL, defButOk false and
                // BilanKranzOk true.
                if (resultatsElu is ResultatsELUMEL resMel)
                {
                    var phase = Phasage.GetPhasesOrderedByBranchHierarchy()[numeroPhase];

                    if (resMel.ResultatsEffortsAncrages != null)
                    foreach (var rek in resMel.ResultatsEffortsAncrages)
                    {
                        if (Phasage.GetActionsActivesAtPhase(rek.Key.TypeAction, phase, true, null).Any(n => n.NumeroAction == rek.Key.NumeroAction))
                        {
                            LstActionsancrages[rek.Key] = rek.Value;
                        }
                    }

                    var tmp = resMel.LignesResultats.Find(n => n.Deplacement.Value != 0);
                    if (tmp != null && !tmp.Deplacement.IsVoid)
                    {
                        DemaxEnTete.Value = tmp.Deplacement.Value;
                    }

                    MmaxEluType = ResultatsELU.EnumTypeResultatELU.MEL;
                    foreach (LigneResultatsELUMEL ligneMel in resMel.LignesResultats)
                    {
                        DemaxElu = DataHelper.GetMinOrMaxData(DemaxElu, ligneMel.Deplacement, true);
                        MmaxDesignElu = DataHelper.GetMinOrMaxData(MmaxDesignElu, ligneMel.ValeurCalculMomentFlechissant, true);
                        NmaxDesignElu = DataHelper.GetMinOrMaxData(NmaxDesignElu, ligneMel.ValeurCalculEffortNormal, true);
                        VmaxDesignElu = DataHelper.GetMinOrMaxData(VmaxDesignElu, ligneMel.ValeurCalculEffortTranchant, true);

                        // For a MEL phase with an extra MISS result, the M, N and V from that
                        // result compete in the same maxima as the MEL design values.
                        if (phase.IsMelWithSsimResult())
                        {
                            // Les efforts issus du calcul MISS sont aussi pris en compte
                            MmaxDesignElu = DataHelper.GetMinOrMaxData(MmaxDesignElu, ligneMel.M_Miss, true);
                            NmaxDesignElu = DataHelper.GetMinOrMaxData(NmaxDesignElu, ligneMel.N_Miss, true);
                            VmaxDesignElu = DataHelper.GetMinOrMaxData(VmaxDesignElu, ligneMel.V_Miss, true);
                        }

                    }
                    // The verification flags and vertical resultant come straight from the MEL
                    // verification objects, which are dereferenced without null checks.
                    defButOk = resMel.VerifDefButMEL.EstJustifie;
                    rTotale = resMel.VerifBilanVertMEL.ResultanteEffortsVerticaux;
                }
                else if (resultatsElu is ResultatsELUMISS resMiss)
                {
                    // The MISS branch repeats the anchor, head-displacement and maxima steps of
                    // the MEL branch on MISS lines and marks the moment type as MISS.
                    var phase = Phasage.GetPhasesOrderedByBranchHierarchy()[numeroPhase];

                    if (resMiss.ResultatsEffortsAncrages != null)
                    foreach (var rek in resMiss.ResultatsEffortsAncrages)
                    {
                        if (Phasage.GetActionsActivesAtPhase(rek.Key.TypeAction, phase, true, null).Any(n => n.NumeroAction == rek.Key.NumeroAction))
                        {
                            LstActionsancrages[rek.Key] = rek.Value;
                        }
                    }

                    var tmp = resMiss.LignesResultats.Find(n => n.Deplacement.Value != 0);
                    if (tmp != null && !tmp.Deplacement.IsVoid)
                    {
                        DemaxEnTete.Value = tmp.Deplacement.Value;
                    }

                    // The moment type records which calculation produced the design maxima of this
                    // row.
                    MmaxEluType = ResultatsELU.EnumTypeResultatELU.MISS;
                    foreach (LigneResultatsELU ligneMiss in resMiss.LignesResultats)
                    {
                        DemaxElu = DataHelper.GetMinOrMaxData(DemaxElu, ligneMiss.Deplacement, true);
                        MmaxDesignElu = DataHelper.GetMinOrMaxData(MmaxDesignElu, ligneMiss.ValeurCalculMomentFlechissant, true);
                        NmaxDesignElu = DataHelper.GetMinOrMaxData(NmaxDesignElu, ligneMiss.ValeurCalculEffortNormal, true);
                        VmaxDesignElu = DataHelper.GetMinOrMaxData(VmaxDesignElu, ligneMiss.ValeurCalculEffortTranchant, true);
                    }
                    defButOk = resMiss.VerifDefButMISS.EstJustifie;
                    rTotale = resMiss.VerifBilanVertMISS.ResultanteEffortsVerticaux;

                    // The Kranz flag starts true and turns false if any line fails. A missing
                    // VerifBilanKranz or an empty line list leaves it true.
                    if (resMiss.VerifBilanKranz != null)
                    foreach (var bilKranz in resMiss.VerifBilanKranz.LignesVerifBilanKranz)
                    {
                        if (!bilKranz.IsOk)
                        {
                            BilanKranzOk = false;
                        }
                    }
                }
            }

            // Characteristic and design maxima both go into the row, with only the ones matching
            // the chosen branch filled.
            return new LigneResultatSynthese(numeroPhase, DemaxEnTete, DemaxElu, MmaxElu, NmaxElu, VmaxElu, RapportButee, MmaxEluType, MmaxDesignElu, NmaxDesignElu, VmaxDesignElu, LstActionsancrages, defButOk, rTotale, BilanKranzOk);
        }

        /// <summary>
        /// Retourne l'index dans le tableau des couches une cote Z (Zb, Zw, Zt, valleur max, min) est comprise
        /// </summary>
        /// <param name="listeSols"></param>
        /// <param name="Z">cote à tester</param>
        /// <param name="zEstUnDoublon">si true, => si Z est sur la limite entre deux couches de sol</param>
        /// <returns>l'index dans le tableau des couches si ok, -1 en cas d'erreur</returns>
        public int GetSoilIndexALaCoteZ(List<Soil> listeSols, Data Z, bool zEstUnDoublon)
        {
            // Assumes listeSols is ordered with index 0 as the highest layer. With no layers, or Z
            // above the first top, it returns -1. Otherwise the default is the last layer, which
            // also covers Z below every top.
            int nb = listeSols.Count;
            int indice = nb - 1; // par défaut, Z appartient à la dernière couche de sol

            // An empty list gives -1 before any element is read.
            if (nb == 0)
                return -1;// Probleme: il n'y a pas de donnees sol

            // Si Z est plus haut que la tête de la première couche, indice = -1
            if (ParentProject.Point1EstAuDessusDePoint2(Z, listeSols[0].NiveauToitCouche))
                return -1;

            // Si Z est égal à la tête de la première couche, indice = 0, sinon rechercher de l'autre couche
            if (Z.Value == listeSols[0].NiveauToitCouche.Value)
            {
                // Z exactly on the first top belongs to layer 0 in both boundary modes.
                indice = 0;
            }
            else
            {
                // On recherche si Zw est contenu dans une couche, l'indice est caculé arbitrairement, si on est sur une limite, on prend la couche du dessous
                for (int i = 0; i < nb - 1; i++)
                {
                    // The loop never stops early. Every matching pair overwrites indice, so the
                    // last match wins.
                    if (zEstUnDoublon)
                    {
                        // si Z est égal à la tête de la couche suivante ou si Z est en dessous de la tête de la couche courante
                        if (ParentProject.Point1EstEnDessousOuMemeNiveauQuePoint2(Z, listeSols[i].NiveauToitCouche)
                            && ParentProject.Point1EstAuDessusDePoint2(Z, listeSols[i + 1].NiveauToitCouche))
                        {
                            // With zEstUnDoublon true, a Z on the top of layer i+1 ends up in
                            // layer i+1, the lower one, once iteration i+1 matches, or in the
                            // default last layer. With layers A, B and C, Z on top of B gives B.
                            if (Z.Value == listeSols[i + 1].NiveauToitCouche.Value)
                            {
                                indice = i + 1;
                            }
                            else
                            {
                                indice = i;
                            }
                        }
                    }
                    else
                    {
                        // si Z est en dessous de la tête de la couche courante ou si Z est au-dessus de la tête de la couche suivante
                        if (ParentProject.Point1EstEnDessousDePoint2(Z, listeSols[i].NiveauToitCouche) && ParentProject.Point1EstAuDessusOuMemeNiveauQuePoint2(Z, listeSols[i + 1].NiveauToitCouche))
                            indice = i;
                    }
                }
            }

            // With zEstUnDoublon false, Z strictly below top i and at or above top i+1 gives i, so
            // a boundary value goes to the upper layer. Z on top of B gives A.
            return indice;
        }
        /// <summary>
        /// Retourne le sol à la cote Z (Zb, Zw, Zt, valleur max, min)
        /// </summary>
        /// <param name="z">cote à tester</param>
        /// <param name="zEstUnDoublon">si true, => si Z est sur la limite entre deux couches de sol</param>
        /// <returns>le sol à la cote z</returns>
        public Soil GetSolALaCoteZ(Data Z, EnumCoteParoi coteParoi, int aLaPhase, bool zEstUnDoublon, List<Soil> listeSols)
        {
            // The given list is searched only when both aLaPhase is positive and a list is
            // supplied. Otherwise the initial layers are used, and -1 becomes null.
            int indice;
            if (aLaPhase > 0 && listeSols != null)
            {
                indice = GetSoilIndexALaCoteZ(listeSols, Z, zEstUnDoublon);
                if (indice < 0)
                    return null;
                return listeSols[indice];
            }
            indice = GetSoilIndexALaCoteZ(_couchesSol, Z, zEstUnDoublon);
            if (indice < 0)
                return null;
            return _couchesSol[indice];
        }

        public Data GetSoilDataAtZ(Data Z, Soil.EnumSoilParameters parametre, EnumCoteParoi coteParoi, int aLaPhase, bool zEstUnDoublon, List<Soil> geometrieSols)
        {
            // A missing soil yields an empty unitless Data instead of null, so callers can read
            // the result without a null check.
            Soil soilAtZ = GetSolALaCoteZ(Z, coteParoi, aLaPhase, zEstUnDoublon, geometrieSols);
            if (soilAtZ == null)
                return new Data("", EnumDataType.SansUnite, false);

            return soilAtZ.getParametre(parametre);
        }

        /// <summary>
        /// Retourne les couches de sols effectives à la phase 0
        /// </summary>
        /// <returns>Liste des sols</returns>
        public List<Soil> GetSolsEtRemblaisInitiaux()
        {
            // Backfill soils from all Remblaiement actions come first, followed by the initial
            // layers. The returned objects are the stored instances, not copies.
            List<Soil> listReturn = new List<Soil>();
            foreach(ActionRemblaiement a in Phasage.GetAllActionsOfType(EnumActions.Remblaiement, false))
            {
                listReturn.Add(a.SolRemblai);
            }
            listReturn.AddRange(CouchesSol);
            return listReturn;
        }

        public bool ExisteSolDansDonneesProjet(Soil sol)
        {
            // Membership is decided by Soil.IsSolInListSols against the initial layers only.
            return Soil.IsSolInListSols(sol, CouchesSol);
        }

        public List<Soil> GetGeometrieSol(EnumCoteParoi coteParoi,
                                                Phase atPhase,
                                                bool inclureSolsInitiaux = true,
                                                bool inclureRemblais = true,
                                                bool forceNiveauHautTalus = false,
                                                bool inclureSolExcaves = false,
                                                bool forceNiveauBasTalus = false,
                                                bool ignoreError = false,
                                                bool inclureRedef = true,
                                                int numeroEcran3D = 0)
        {
            // Returns a new list whose Soil objects are clones, so top levels can be rewritten
            // without touching the project's layers or action soils.
            List<Soil> listSoils = new List<Soil>();
            // For GaucheEtDroite, both sides are built in full and only left-side soils also
            // present on the right are kept. If inclureSolsInitiaux is false the list stays empty.
            if (coteParoi == EnumCoteParoi.GaucheEtDroite) // On cumule les deux cotes
            {
                if (inclureSolsInitiaux)
                {
                    var lstSoilG = GetGeometrieSol(EnumCoteParoi.Gauche, atPhase, inclureSolsInitiaux, inclureRemblais,
                        forceNiveauHautTalus, inclureSolExcaves, forceNiveauBasTalus, ignoreError, inclureRedef);
                    var lstSoilD = GetGeometrieSol(EnumCoteParoi.Droite, atPhase, inclureSolsInitiaux, inclureRemblais,
                        forceNiveauHautTalus, inclureSolExcaves, forceNiveauBasTalus, ignoreError, inclureRedef);
                    foreach (Soil sol in lstSoilG)
                    {
                        if (Soil.IsSolInListSols(sol, lstSoilD))
                        {
                            listSoils.Add(sol);
                        }
                    }
                    // The right-side list only serves as a lookup for the intersection.
                    lstSoilD = null;
                }
            }
            else
            {
                // On part sur la base des sols de base clonés (avec id)
                foreach (Soil sol in GetListeSols(coteParoi, atPhase, inclureSolsInitiaux, false, inclureRedef))
                {
                    // The stack starts from GetListeSols with backfills excluded, and each entry
                    // is cloned with its identifier kept so redefinitions can still find it.
                    // Backfills are re-added below as clones with adjusted tops.
                    listSoils.Add(new Soil());
                    listSoils[listSoils.Count - 1].CopyFrom(sol, true, true);
                    listSoils[listSoils.Count - 1].Identifiant = sol.Identifiant;
                }

                // Recherche des toits de couche rabaissés aux niv de talus
                // Il doit y avoir un seul remblai par cote pour le calcul mais on en cherche autant qu'il y en a
                // Donc pour le dessin des talus backfill_Action_n tu devras faire un remblai = action_remblaiement.SolRemblai
                var phases = atPhase.GetAllParentPhases(true);
                // Actions are replayed phase by phase in the order GetAllParentPhases returns,
                // then in each phase's action order. Later actions see the effects of earlier
                // ones.
                foreach (Phase p in phases)
                {
                    foreach (KReaAction action in p.Actions)
                    {
                        // Actions with errors are skipped unless ignoreError is set.
                        if (action.HasError == false || ignoreError)
                        {
                            // Traitement des sols redéfinis, forcés au même niveau que remblai même si le remb est absent
                            if (action.TypeAction == EnumActions.RedefinitionCouchesSols && inclureRedef)
                            {
                                // A redefinition applies to its own side or to both sides.
                                if ((action.CoteApplication == coteParoi) || action.CoteApplication == EnumCoteParoi.GaucheEtDroite)
                                {
                                    bool trouve = false;
                                    // Searched from the bottom up, and only the lowest layer
                                    // carrying the targeted identifier is rewritten.
                                    for (int i = listSoils.Count - 1; (!trouve) && i >= 0; i--)
                                    {
                                        if (((ActionRedefinitionCouchesSols)action).SolAModifier != null &&
                                            listSoils[i].Identifiant == ((ActionRedefinitionCouchesSols)action).SolAModifier.Identifiant)
                                        {
                                            // The redefined properties replace the clone's, but
                                            // its top is restored afterwards, so a redefinition
                                            // never moves a layer boundary.
                                            double niveauToit = listSoils[i].NiveauToitCouche.Value;
                                            listSoils[i].CopyFrom(((ActionRedefinitionCouchesSols)action).SolApresModifications, true, true);
                                            listSoils[i].Identifiant = ((ActionRedefinitionCouchesSols)action).SolApresModifications.Identifiant;
                                            listSoils[i].IsModified = true; // On conserve le niv de toit pour l'affichage à l'identique
                                            // The clone is marked modified, which
                                            // GetSolInitialBySolModifie uses to tell redefined
                                            // layers from initial ones.
                                            listSoils[i].NiveauToitCouche.Value = niveauToit;
                                            trouve = true;
                                        }
                                    }
                                }
                            }

                            if (action.TypeAction == EnumActions.Remblaiement && inclureRemblais)
                            {
                                // A backfill on this exact side with a set top level is inserted
                                // as a clone at the head of the stack.
                                if ((action.CoteApplication == coteParoi) && (!((ActionRemblaiement)action).SolRemblai.NiveauToitCouche.IsVoid))
                                {
                                    // Le remblai cloné est inséré en tête, son toit est ramené au niveau du talus ou de la risberme
                                    ActionRemblaiement remblai = (ActionRemblaiement)action;
                                    listSoils.Insert(0, new Soil());
                                    listSoils[0].CopyFrom(remblai.SolRemblai, true, true);
                                    listSoils[0].Identifiant = remblai.SolRemblai.Identifiant;
                                    // With an active talus or risberme option, the backfill top is
                                    // moved to a talus level. A risberme always uses ZTete,
                                    // forceNiveauBasTalus gives ZBase, forceNiveauHautTalus gives
                                    // ZTete unless a later backfill on this side exists, and every
                                    // other case gives ZBase.
                                    if (remblai.optionTalusRisberme != null && remblai.optionTalusRisberme.IsActif)
                                    {
                                        if (remblai.optionTalusRisberme.TypeTalusRisberme == OptionTalusRisberme.EnumTalusRisberme.Risberme)
                                            listSoils[0].NiveauToitCouche.Value = remblai.optionTalusRisberme.ZTete.Value;
                                        else if (forceNiveauBasTalus)
                                            listSoils[0].NiveauToitCouche.Value = remblai.optionTalusRisberme.ZBase.Value;
                                        else if (forceNiveauHautTalus)
                                        {
                                            // With a later backfill on the same side, this one is
                                            // capped at its base level, since the later one sits
                                            // on top.
                                            if (ExisteRembApresAction(atPhase, coteParoi, action))
                                            {
                                                listSoils[0].NiveauToitCouche.Value = remblai.optionTalusRisberme.ZBase.Value;
                                            }
                                            else
                                            {
                                                listSoils[0].NiveauToitCouche.Value = remblai.optionTalusRisberme.ZTete.Value;
                                            }
                                        }
                                        else
                                            listSoils[0].NiveauToitCouche.Value = remblai.optionTalusRisberme.ZBase.Value;
                                    }
                                }
                            }
                            // Excavations cut the stack only when excavated soils are not
                            // requested, and only on their own side with a set level.
                            if (action.TypeAction == EnumActions.ExcavationEau && !inclureSolExcaves)
                            {
                                if ((action.CoteApplication == coteParoi) && (!((ActionExcavationEau)action).NiveauExcavation.IsVoid))
                                {
                                    // The count is captured before the loop, and layers are walked
                                    // from the bottom up so removals do not shift indices still to
                                    // be visited.
                                    int nbRemblaisAvantExc = listSoils.Count;
                                    // The excavation level is chosen with the same talus and
                                    // risberme rules as backfills. Without an active option it is
                                    // the excavation's own level.
                                    for (int i = nbRemblaisAvantExc - 1; i >= 0; i--)
                                    {
                                        Data niveauExcavation;
                                        if (((ActionExcavationEau)action).optionTalusRisberme != null && ((ActionExcavationEau)action).optionTalusRisberme.IsActif)
                                        {
                                            if (((ActionExcavationEau)action).optionTalusRisberme.TypeTalusRisberme == OptionTalusRisberme.EnumTalusRisberme.Risberme)
                                                niveauExcavation = new Data(((ActionExcavationEau)action).optionTalusRisberme.ZTete);
                                            else if (forceNiveauBasTalus)
                                                niveauExcavation = new Data(((ActionExcavationEau)action).optionTalusRisberme.ZBase);
                                            else if (forceNiveauHautTalus)
                                            {
                                                if (ExisteRembApresAction(atPhase, coteParoi, action))
                                                {
                                                    niveauExcavation = new Data(((ActionExcavationEau)action).optionTalusRisberme.ZBase);
                                                }
                                                else
                                                {
                                                    niveauExcavation = new Data(((ActionExcavationEau)action).optionTalusRisberme.ZTete);
                                                }
                                            }
                                            else
                                                niveauExcavation = new Data(((ActionExcavationEau)action).optionTalusRisberme.ZBase);
                                        }
                                        else
                                            niveauExcavation = new Data(((ActionExcavationEau)action).NiveauExcavation);
                                        // Every layer whose top is at or above the excavation
                                        // level is lowered to that level. Layers already below it
                                        // are untouched.
                                        if (ParentProject.Point1EstAuDessusOuMemeNiveauQuePoint2(listSoils[i].NiveauToitCouche, niveauExcavation))
                                        {
                                            listSoils[i].NiveauToitCouche.Value = niveauExcavation.Value;
                                            // On crush les couche avec les identiques, mais on laisse passer le dernier s'il est sous le nivexc
                                            if (i < nbRemblaisAvantExc - 1 && listSoils[i].NiveauToitCouche.Value == listSoils[i + 1].NiveauToitCouche.Value)
                                            {
                                                // A lowered layer whose top now equals the layer
                                                // below it is removed, except the last one counted.
                                                // For example, with tops of L0 to L2 above level E
                                                // and L3 below, L2 drops to E, then L1 and L0 drop
                                                // to E and are removed, leaving L2 at E and then L3.
                                                listSoils.RemoveAt(i);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return listSoils;
        }

        private bool ExisteRembApresAction(Phase atPhase, EnumCoteParoi coteParoi, KReaAction action)
        {
            // Tells whether a backfill on the same side comes after the given action. The
            // candidates are the Remblaiement actions from the initial phase to atPhase.
            List<KReaAction> remblvous = Phasage.GetActionsFromInitialPhaseToPhase(EnumActions.Remblaiement, atPhase, true, false, true);

            // Candidates are scanned from the end, and the first match returns true.
            for(int i = remblvous.Count - 1; i >= 0 ; i--)
            {
                // The triggering action itself is skipped by comparing hash codes, and backfills
                // on the other side do not count.
                if(remblvous[i].CoteApplication == coteParoi && remblvous[i].GetHashCode() != action.GetHashCode())// l'action déclanchante n'est pas comptée
                {
                    // A backfill in a later phase of the ordered list counts at once.
                    if (remblvous[i].ParentPhase.IndexInOrderedPhaseList > action.ParentPhase.IndexInOrderedPhaseList)
                        return true;
                    else if (remblvous[i].ParentPhase.IndexInOrderedPhaseList == action.ParentPhase.IndexInOrderedPhaseList)
                    {
                        // On parcourt les actions suivant l'action déclenchante dans la même phase pour y chercher le remblai
                        var tmp = action;
                        // Within the same phase, actions after the trigger are walked through
                        // GetActionAfter until null, so only backfills placed after it in that
                        // phase count.
                        while(tmp != null){
                            if (tmp == remblvous[i])
                            {
                                return true;
                            }
                            tmp = action.ParentPhase.GetActionAfter(tmp);
                        }
                    }
                }
            }
            return false;
            
        }

        /// <summary>
        /// Retourne la liste des sols actifs (geometrie + dans le repertoire du sol)
        /// </summary>
        /// <param name="coteParoi">coté à traiter</param>
        /// <param name="atPhase">phase en cours</param>
        /// <param name="inclureSolsInitiaux">true pour inclure les sols initiaux</param>
        /// <param name="inclureRemblais">true pour inclure les remblais</param>
        /// <param name="inclureRedefinitions">true pour inclure les redéfinitions des sols actifs</param>
        /// <param name="excludeAction">action a exclure du calcul (pour en faire un calcul provisoire / avant action)</param>
        /// <returns>List<Soil></returns>
        public List<Soil> GetListeSolsActifs(EnumCoteParoi coteParoi, Phase atPhase,
            bool inclureSolsInitiaux = true, bool inclureRemblais = true, bool inclureRedefinitions = true, KReaAction excludeAction = null)
        {
            // Like GetListeSols, but the initial layers are always included here, and excavations
            // are not applied in this first pass. The returned objects are stored instances, not
            // clones.
            List<Soil> listSoils = new List<Soil>();
            if (coteParoi == EnumCoteParoi.GaucheEtDroite) // On cumule les deux cotes
            {
                var lstSoilG = GetListeSolsActifs(EnumCoteParoi.Gauche, atPhase, inclureSolsInitiaux, inclureRemblais,
                    inclureRedefinitions, excludeAction);
                var lstSoilD = GetListeSolsActifs(EnumCoteParoi.Droite, atPhase, inclureSolsInitiaux, inclureRemblais,
                    inclureRedefinitions, excludeAction);
                foreach (Soil sol in lstSoilG)
                {
                    if (Soil.IsSolInListSols(sol, lstSoilD))
                    {
                        listSoils.Add(sol);
                    }
                }
                lstSoilD = null;

            }
            else
            {
                // Initial layers are added regardless of inclureSolsInitiaux. That flag only
                // affects the geometry used for filtering below.
                foreach (Soil sol in CouchesSol)
                {
                    listSoils.Add(sol);
                }

                // Recherche des toits de couche rabaissés aux niv de talus
                // Il doit y avoir un seul remblai par cote pour le calcul mais on en cherche autant qu'il y en a
                // Donc pour le dessin des talus backfill_Action_n tu devras faire un remblai = action_remblaiement.SolRemblai
                var phases = atPhase.GetAllParentPhases(true);
                foreach (Phase p in phases)
                {
                    foreach (KReaAction action in p.Actions)
                    {
                        // Only actions without errors are replayed, and excludeAction is matched
                        // by Identifiant so a computation can show the state before that action.
                        if (action.HasError == false)
                        {
                            // on exclut du calcul l'action concernée
                            if (excludeAction == null || excludeAction.Identifiant != action.Identifiant)
                            {
                                // Traitement des sols redéfinis
                                if (action.TypeAction == EnumActions.RedefinitionCouchesSols && inclureRedefinitions)
                                {
                                    if ((action.CoteApplication == coteParoi) || action.CoteApplication == EnumCoteParoi.GaucheEtDroite)
                                    {
                                        bool trouve = false;
                                        for (int i = listSoils.Count - 1; (!trouve) && i >= 0; i--)
                                        {
                                            if (((ActionRedefinitionCouchesSols)action).SolAModifier != null &&
                                                listSoils[i].Identifiant == ((ActionRedefinitionCouchesSols)action).SolAModifier.Identifiant)
                                            {
                                                // The redefined soil object replaces the entry
                                                // outright, top level included.
                                                listSoils[i] = ((ActionRedefinitionCouchesSols)action).SolApresModifications;
                                                trouve = true;
                                            }
                                        }

                                    }
                                }

                                if (action.TypeAction == EnumActions.Remblaiement && inclureRemblais)
                                {
                                    if ((action.CoteApplication == coteParoi) && (!((ActionRemblaiement)action).SolRemblai.NiveauToitCouche.IsVoid))
                                    {
                                        // Backfills are pushed to the head, so the newest one ends
                                        // up first.
                                        listSoils.Insert(0, ((ActionRemblaiement)action).SolRemblai);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The geometry, built with excavations applied and no forced talus levels, decides
            // which soils remain. A soil fully removed by an excavation is dropped from the
            // result.
            List<Soil> lstSoil = GetGeometrieSol(coteParoi, atPhase, inclureSolsInitiaux, inclureRemblais,
                false, false, false, false, inclureRedefinitions);
            var listeReturn = new List<Soil>();
            foreach (Soil soil in listSoils)
            {
                // Matching is by Identifiant, so a soil whose identifier is absent from the
                // geometry is left out.
                if (lstSoil.Exists(n => n.Identifiant == soil.Identifiant))
                {
                    listeReturn.Add(soil);
                }
            }
            return listeReturn;

        }

        /// <summary>
        /// Retourne la liste des sols (géométrie + dans le répertoire du sol s'il y a des couches initiales)
        /// </summary>
        /// <param name="coteParoi">coté à traiter</param>
        /// <param name="atPhase">phase en cours</param>
        /// <param name="inclureSolsInitiaux">true pour inclure les sols initiaux</param>
        /// <param name="inclureRemblais">true pour inclure les remblais</param>
        /// <param name="inclureRedefinitions">true pour inclure les redéfinitions des sols actifs</param>
        /// <param name="excludeAction">action a exclure du calcul (pour en faire un calcul provisoire / avant action)</param>
        /// <returns>List<Soil></returns>
        public List<Soil> GetListeSols(EnumCoteParoi coteParoi, Phase atPhase, bool inclureSolsInitiaux = true, bool inclureRemblais = true, bool inclureRedefinitions = true, KReaAction excludeAction = null)
        {
            // Builds the soil stack for a side at a phase from the stored Soil objects. Unlike
            // GetGeometrieSol, it removes excavated layers instead of lowering tops, so callers
            // must not edit the returned soils unless they mean to change project data.
            List<Soil> listSoils = new List<Soil>();
            if (coteParoi == EnumCoteParoi.GaucheEtDroite) // On cumule les deux cotes
            {
                // For GaucheEtDroite, both sides are computed without any excluded action, and
                // only left soils also found on the right are kept.
                var lstSoilG = GetListeSols(EnumCoteParoi.Gauche, atPhase, inclureSolsInitiaux, inclureRemblais,
                    inclureRedefinitions, null);
                var lstSoilD = GetListeSols(EnumCoteParoi.Droite, atPhase, inclureSolsInitiaux, inclureRemblais,
                    inclureRedefinitions, null);
                foreach (Soil sol in lstSoilG)
                {
                    if (Soil.IsSolInListSols(sol, lstSoilD))
                    {
                        listSoils.Add(sol);
                    }
                }

            }
            else
            {
                // Tracks, per excavation, whether the deepest layer reaching the excavation level
                // has been found.
                bool nivHautTalusReplace = false;
                // Initial layers are added only when allowed, so with inclureSolsInitiaux false
                // the stack holds only backfills and redefinitions.
                if (inclureSolsInitiaux)
                {
                    // On ajoute des couches uniquement lorsqu'autorisé
                    foreach (Soil sol in CouchesSol)
                    {
                        listSoils.Add(sol);
                    }
                }
                // Recherche des toits de couche rabaissés aux niv de talus
                // Il doit y avoir un seul remblai par cote pour le calcul mais on en cherche autant qu'il y en a
                // Donc pour le dessin des talus backfill_Action_n tu devras faire un remblai = action_remblaiement.SolRemblai
                var phases = atPhase.GetAllParentPhases(true);
                // Same replay order as the geometry: the phases from GetAllParentPhases, then each
                // phase's actions, skipping actions with errors and the excluded action.
                foreach (Phase p in phases)
                {
                    foreach (KReaAction action in p.Actions)
                    {
                        if (action.HasError == false)
                        {
                            // on exclut du calcul l'action concernée
                            if (excludeAction == null || excludeAction.Identifiant != action.Identifiant)
                            {
                                // Traitement des sols redéfinis
                                if (action.TypeAction == EnumActions.RedefinitionCouchesSols && inclureRedefinitions)
                                {
                                    if ((action.CoteApplication == coteParoi) || action.CoteApplication == EnumCoteParoi.GaucheEtDroite)
                                    {
                                        bool trouve = false;
                                        for (int i = listSoils.Count - 1; (!trouve) && i >= 0; i--)
                                        {
                                            if (((ActionRedefinitionCouchesSols)action).SolAModifier != null &&
                                                listSoils[i].Identifiant == ((ActionRedefinitionCouchesSols)action).SolAModifier.Identifiant)
                                            {
                                                // Only the lowest matching layer is replaced, by the
                                                // action's own modified soil object.
                                                listSoils[i] = ((ActionRedefinitionCouchesSols)action).SolApresModifications;
                                                trouve = true;
                                            }
                                        }

                                    }
                                }

                                if (action.TypeAction == EnumActions.Remblaiement && inclureRemblais)
                                {
                                    if ((action.CoteApplication == coteParoi) && (!((ActionRemblaiement)action).SolRemblai.NiveauToitCouche.IsVoid))
                                    {
                                        // Each qualifying backfill goes to the head of the stack.
                                        listSoils.Insert(0, ((ActionRemblaiement)action).SolRemblai);
                                    }
                                }
                                // Excavations here always use ZTete when a talus or risberme
                                // option is active, with none of the forced-level choices of
                                // GetGeometrieSol.
                                if (action.TypeAction == EnumActions.ExcavationEau)
                                {
                                    if ((action.CoteApplication == coteParoi) && (!((ActionExcavationEau)action).NiveauExcavation.IsVoid))
                                    {
                                        Data niveauExcavation;
                                        if (((ActionExcavationEau)action).optionTalusRisberme != null && ((ActionExcavationEau)action).optionTalusRisberme.IsActif)
                                            niveauExcavation = new Data(((ActionExcavationEau)action).optionTalusRisberme.ZTete);
                                        else
                                            niveauExcavation = new Data(((ActionExcavationEau)action).NiveauExcavation);
                                        // Walked from the bottom up with the count taken before
                                        // any removal.
                                        int nbRemblaisAvantExc = listSoils.Count;
                                        // Reset for each excavation, so every excavation keeps its
                                        // own deepest cut layer.
                                        nivHautTalusReplace = false;
                                        for (int i = nbRemblaisAvantExc - 1; i >= 0; i--)
                                        {
                                            // Once the deepest layer reaching the level is found,
                                            // every layer strictly above the level is removed.
                                            // Layers with tops A and B above level E, C on or
                                            // above it and D below keep C and D, while A and B go.
                                            if (nivHautTalusReplace)
                                            {
                                                if (ParentProject.Point1EstAuDessusDePoint2(listSoils[i].NiveauToitCouche, niveauExcavation))
                                                {
                                                    listSoils.RemoveAt(i);
                                                }
                                            }
                                            else if (ParentProject.Point1EstAuDessusOuMemeNiveauQuePoint2(listSoils[i].NiveauToitCouche, niveauExcavation))
                                            {
                                                // The deepest layer whose top is at or above the
                                                // level is kept unchanged. Its top is not lowered
                                                // here.
                                                nivHautTalusReplace = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return listSoils;
        }


        /// <summary>
        /// Retourne le niveau du sol du côté droit de l'ecran
        /// </summary>
        /// <param name="atPhase">Phase de calcul</param>
        /// <returns></returns>
        public Data GetNiveauSolDroitEcran(EnumCoteParoi coteParoi,
                                                Phase atPhase,
                                                bool inclureSolsInitiaux = true,
                                                bool inclureRemblais = true)
        {
            // The returned Data is new, named "Niveau", and carries no value when the geometry is
            // empty.
            Data zbSol = new Data("Niveau", EnumDataType.DistanceCote, false);

            // Uses the geometry with forceNiveauBasTalus and ignoreError set, so talus tops sit at
            // their base levels and actions with errors are still replayed. The first layer's top
            // is the result.
            List<Soil> listSols = GetGeometrieSol(coteParoi, atPhase, inclureSolsInitiaux, inclureRemblais, false, false, true, true);
            if (listSols != null && listSols.Count > 0)
            {
                zbSol.Value = listSols[0].NiveauToitCouche.Value;
            }

            return zbSol;
        }

        /// <summary>
        /// Retourne le niveau du toit du premier sol
        /// </summary>
        /// <param name="atPhase">Phase de calcul</param>
        /// <returns>DataSol</returns>
        public Data GetNiveauSolToit(EnumCoteParoi coteParoi, Phase atPhase, bool inclureSolsInitiaux = true, bool inclureRemblais = true, bool forceNivHautTalus = false, int numeroEcran3D = 0)
        {
            // New Data named "NiveauToit" that keeps no value when no layer is found.
            Data zbSol = new Data("NiveauToit", EnumDataType.DistanceCote, false);

            // Without a phase, the first initial layer's top is used directly, with no backfill,
            // excavation or talus applied.
            if (atPhase == null)
            {
                if (CouchesSol.Count > 0)
                {
                    zbSol.Value = CouchesSol[0].NiveauToitCouche.Value;
                }
            }
            else
            {
                // En Geometrie prendre en compte aussi les paramètres très modifiés en redéfinitions
                List<Soil> listSols = GetGeometrieSol(coteParoi, atPhase, inclureSolsInitiaux, inclureRemblais, forceNivHautTalus);
                if (listSols != null && listSols.Count > 0)
                {
                    zbSol.Value = listSols[0].NiveauToitCouche.Value;
                }
            }
            return zbSol;
        }
        /// <summary>
        /// Looks for an initial layer with the same identifier that is not marked modified and
        /// returns a copy of it. If none matches, it returns a new empty Soil, never null.
        /// </summary>
        public Soil GetSolInitialBySolModifie(Soil solModifie)
        {
            // The result is always a fresh object, so editing it never changes the initial layers.
            Soil solInitialTrouve = new Soil();
            foreach(Soil sol in CouchesSol)
            {
                if (sol.Identifiant == solModifie.Identifiant && (!sol.IsModified))
                {
                    solInitialTrouve.CopyFrom(sol, true, true);
                    return solInitialTrouve;
                }
            }
            return solInitialTrouve;
        }
        /// <summary>
        /// Retourne vrai si Z est positionnée sur la profondeur de l'écran
        /// </summary>
        /// <param name="coteZ"></param>
        /// <param name="numeroPhase"></param>
        /// <param name="includingTopCote">la coteZ est comptée coté Top</param>
        /// <param name="includingBottomCote">la coteZ est comptée coté Bot</param>
        /// <returns></returns>
        public bool IsCoteOnEcran(Data coteZ, int numeroPhase, bool includingTopCote = true, bool includingBottomCote = true, KReaAction excludeCurrentAction = null)
        {
            // Only a screen-raise action can be excluded. Any other action type passed in is
            // ignored.
            ActionRehausseEcran excludeAction = null;
            if (excludeCurrentAction != null && excludeCurrentAction is ActionRehausseEcran) 
            {
                excludeAction = (ActionRehausseEcran)excludeCurrentAction;
            }
            // numeroPhase indexes the branch-ordered phase list, and the wall limits include
            // raises and deepenings active at that phase.
            var atPhase = Phasage.GetPhasesOrderedByBranchHierarchy()[numeroPhase];
            Data bottomWallValue = ProprietesEcran.GetBottomWallValueIncludingApprofondissement(atPhase, excludeAction);
            Data topWallValue = ProprietesEcran.GetTopWallValueIncludingRehausses(atPhase, excludeAction);
            // A void level, top or bottom makes the level count as not on the screen.
            if (DataHelper.IsNullOrVoid(coteZ) || DataHelper.IsNullOrVoid(topWallValue) || DataHelper.IsNullOrVoid(bottomWallValue))
                return false;
            // The flags choose inclusive or strict limits. With top T and bottom B, a level equal
            // to T is on the screen only when includingTopCote is true, and a level equal to B
            // only when includingBottomCote is true.
            if (includingTopCote)
            {
                if (!ParentProject.Point1EstEnDessousOuMemeNiveauQuePoint2(coteZ, topWallValue))
                    return false;
            }
            else
            {
                if (!ParentProject.Point1EstEnDessousDePoint2(coteZ, topWallValue))
                    return false;
            }
            if (includingBottomCote)
            {
                if (!ParentProject.Point1EstAuDessusOuMemeNiveauQuePoint2(coteZ, bottomWallValue))
                    return false;
            }
            else
            {
                if (!ParentProject.Point1EstAuDessusDePoint2(coteZ, bottomWallValue))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Retourne la dernière action de type T jusqu'à la phase passée en paramètres dans le phasage courant
        /// </summary>
        /// <param name="enumType"></param>
        /// <returns></returns>
        public T GetLastActionDutype<T>(EnumActions enumType, EnumCoteParoi duCote, int aLaPhase) where T : KReaAction
        {
            // aLaPhase indexes the branch-ordered phase list. Every listed action is cast to T, so
            // enumType must name actions of type T.
            var ActionsToutesPhases = Phasage.GetAllActionsOfTypeAtPhase(enumType, Phasage.GetPhasesOrderedByBranchHierarchy()[aLaPhase], true);
            T actionToReturn = null;
            // On retourne l'action de la liste, (elle est deja triée), sinon null
            if (ActionsToutesPhases.Count > 0)
            {
                int index = ActionsToutesPhases.Count - 1;
                bool found = false;
                // Scans from the end of the already ordered list and stops at the first action
                // whose side equals duCote exactly. Null means none.
                for (; index >= 0 && !found; index--)
                {
                    T tmp = (T)ActionsToutesPhases[index];
                    // Actions applied to both sides do not match a request for Gauche or Droite.
                    if (tmp.CoteApplication == duCote)
                    {
                        actionToReturn = tmp;
                        found = true;
                    }
                }
            }
            return actionToReturn;
        }

        public Data GetNiveauNappe(int aLaPhase, EnumCoteParoi coteParoi)
        {
            // Only a single side is accepted, since each side can carry its own hydraulic action.
            if (coteParoi == EnumCoteParoi.GaucheEtDroite)
                throw new ArgumentException("getNiveauNappe ne peut être appelé pour coteParoi=GaucheEtDroite");
            // Niveau nappe
            Data zwExc = new Data("zw", EnumDataType.DistanceCote, false);

            // On recherche la dernière action hydraulique, sinon on prend le niveau phréatique initial
            ActionHydraulique actionHyd = GetLastActionDutype<ActionHydraulique>(EnumActions.ActionHydraulique, coteParoi, aLaPhase);
            // The last hydraulic action on this side up to the phase wins. Otherwise the initial
            // water level applies, and only the value is copied into a new Data.
            if (actionHyd != null)
            {
                zwExc.Value = actionHyd.NiveauNappe.Value;
            }
            else
            {
                zwExc.Value = NiveauPhreatique.Value;
            }
            return zwExc;
        }

        /// <summary>
        /// Clears the envelope lists in place when present, then empties and drops every phase's
        /// ELS and ELU results, so HasResults-style checks see no results afterwards.
        /// </summary>
        public void ClearAllResults()
        {
            // Envelope lists that are null are left as they are.
            this.Phasage.ResultatsEnveloppesELS?.Clear();
            this.Phasage.ResultatsEnveloppesELU?.Clear();
            // Lines are cleared before the reference is dropped, so any other holder of the same
            // result object also sees it empty.
            foreach (var p in Phasage.GetPhasesOrderedByBranchHierarchy())
            {
                if (p.ResultatsELS != null)
                {
                    p.ResultatsELS.LignesResultats.Clear();
                    p.ResultatsELS = null;
                }
                if (p.ResultatsELU != null)
                {
                    p.ResultatsELU.LignesResultats.Clear();
                    p.ResultatsELU = null;
                }
            }
        }

        /// <summary>
        /// Clears only the ELU side. Unlike ClearAllResults it expects ResultatsEnveloppesELU to
        /// exist, and ELS results are kept.
        /// </summary>
        public void ClearULSResults()
        {
            // The ELU envelope list is cleared in place, so holders of that list see it empty.
            this.Phasage.ResultatsEnveloppesELU.Clear();
            foreach (var p in Phasage.GetPhasesOrderedByBranchHierarchy())
            {
                if (p.ResultatsELU != null)
                {
                    p.ResultatsELU.LignesResultats.Clear();
                    p.ResultatsELU = null;
                }
            }
        }


        /// <summary>
        /// Gathers printable wizard lines for one category. The reader is used only for soils, and
        /// a category not listed yields an empty list.
        /// </summary>
        public List<LineToPrintWizard> GetAllLinesToPrintWizard(LineToPrintType lineType, IKeriselAbsiReader reader)
        {
            List<LineToPrintWizard> linesToPrintWizard = new List<LineToPrintWizard>();
            // Soil lines come in the order initial layers, redefinitions, then backfills. Screen
            // lines come as initial sections, stiffness changes, then raises.
            switch (lineType)
            {
                case LineToPrintType.Sols:
                    linesToPrintWizard.AddRange(GetAllLinesToPrintWizardSolsInitiaux(reader));
                    linesToPrintWizard.AddRange(GetAllLinesToPrintWizardSolsModificationSol(reader));
                    linesToPrintWizard.AddRange(GetAllLinesToPrintWizardSolsRemblais(reader));
                    break;
                case LineToPrintType.Ecran:
                    // Initial
                    linesToPrintWizard.AddRange(GetAllLinesToPrintWizardEcranInitial());
                    // Modification Raideur
                    linesToPrintWizard.AddRange(GetAllLinesToPrintWizardModificationEcran());
                    // Rehaussé
                    linesToPrintWizard.AddRange(GetAllLinesToPrintWizardRehausseEcran());
                    break;
                case LineToPrintType.Ancrages:
                    // Tirants
                    linesToPrintWizard.AddRange(GetAllLinesToPrintWizardTirants());
                    // Ancrages liaison
                    linesToPrintWizard.AddRange(GetAllLinesToPrintWizardAncragesLiaison());
                    break;
            }


            return linesToPrintWizard;
        }
        /// <summary>
        /// Vérifier les piles si l'ecran est un rideau de palplanche
        /// </summary>
        /// <returns></returns>
        public string CheckSelectedPiles(Project.EnumEcran ecran, bool isAmretain)
        {
            // An empty string means no error. When isAmretain is false the check is skipped
            // entirely.
            string ErrorMsg = string.Empty;
            if (!isAmretain)
            {
                return ErrorMsg;
            }

            // Only the first section is examined. No sections, or a first section without a
            // sheet-pile assistant, yields the NoPileSelected message.
            if (ProprietesEcran.Sections.Count > 0 && ProprietesEcran.Sections[0].AssistantParoi.AssistantParoiRideauPalplanche != null)
            {
                Data PileGeneratorEI = ProprietesEcran.Sections[0].ProduitInertieSection;
                Data DialogBoxEI = ProprietesEcran.Sections[0].AssistantParoi.AssistantParoiRideauPalplanche.GetEIValueFromSelectedPile();
                // The section's EI must equal the selected pile's EI exactly and be non-zero.
                if (PileGeneratorEI.Value != DialogBoxEI.Value || PileGeneratorEI.Value == 0)
                {
                    ErrorMsg = Project.Localizer["CommonMessages.SelectedPileNotInDB", LocalizedGroup.Messages];
                    // The screen name is localized from the key "EnumEcran." followed by the enum
                    // member name and inserted into the message template.
                    var hashValueOfFormulary = string.Format("EnumEcran.{0}", System.Enum.GetName(typeof(Project.EnumEcran), ecran));
                    var ecranAmenage = Project.Localizer[hashValueOfFormulary, LocalizedGroup.Enumerations];
                    ErrorMsg = string.Format(ErrorMsg, ecranAmenage);
                }
            }
            else
            {
                ErrorMsg = Project.Localizer["CommonMessages.NoPileSelected", LocalizedGroup.Messages];
            }

            return ErrorMsg;
        }
        #region Wizards edition
        /// <summary>
        /// Each initial layer contributes its own lines under the localized initial-soil label.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardSolsInitiaux(IKeriselAbsiReader reader)
        {
            List<LineToPrintWizard> linesToPrintWizard = new List<LineToPrintWizard>();
            foreach (var soilLine in CouchesSol)
            {
                linesToPrintWizard.AddRange(soilLine.GetAllLinesToPrintWizard(Project.Localizer["KReaPrintAssistantsTab.SolInitial", LocalizedGroup.Controls], reader));
            }
            return linesToPrintWizard;
        }

        private List<LineToPrintWizard> GetAllLinesToPrintWizardSolsRemblais(IKeriselAbsiReader reader)
        {
            List<LineToPrintWizard> linesToPrintWizard = new List<LineToPrintWizard>();
            foreach (var remblai in Phasage.GetAllActionsOfType(EnumActions.Remblaiement, false))
            {
                // Node labels read as the action label followed by the phase label and
                // IndexInOrderedPhaseList in parentheses, so they match the phase numbering of
                // summary rows.
                var nodeName = string.Format("{0} ({1} {2})",
                    Project.Localizer["KReaPrintAssistantsTab.Remblaiement", LocalizedGroup.Controls],
                    Project.Localizer["KReaPrintAssistantsTab.Phase", LocalizedGroup.Controls],
                    ((ActionRemblaiement)remblai).ParentPhase.IndexInOrderedPhaseList);
                linesToPrintWizard.AddRange(((ActionRemblaiement)remblai).SolRemblai.GetAllLinesToPrintWizard(nodeName, reader));
            }
            return linesToPrintWizard;
        }
        private List<LineToPrintWizard> GetAllLinesToPrintWizardSolsModificationSol(IKeriselAbsiReader reader)
        {
            List<LineToPrintWizard> linesToPrintWizard = new List<LineToPrintWizard>();
            foreach (var modif in Phasage.GetAllActionsOfType(EnumActions.RedefinitionCouchesSols, false))
            {
                var nodeName = string.Format("{0} ({1} {2})",
                    Project.Localizer["KReaPrintAssistantsTab.Modification", LocalizedGroup.Controls],
                    Project.Localizer["KReaPrintAssistantsTab.Phase", LocalizedGroup.Controls],
                    ((ActionRedefinitionCouchesSols)modif).ParentPhase.IndexInOrderedPhaseList);
                linesToPrintWizard.AddRange(((ActionRedefinitionCouchesSols)modif).SolApresModifications.GetAllLinesToPrintWizard(nodeName, reader));
            }
            return linesToPrintWizard;
        }
        /// <summary>
        /// One line per screen section, all under the initial-screen label.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardEcranInitial()
        {
            List<LineToPrintWizard> linesToPrintWizard = new List<LineToPrintWizard>();
            foreach (var section in ProprietesEcran.Sections)
            {
                linesToPrintWizard.Add(section.AssistantParoi.GetLineToPrintWizard(
                        Project.Localizer["KReaPrintAssistantsTab.EcranInitial", LocalizedGroup.Controls]));
            }
            return linesToPrintWizard;
        }
        private List<LineToPrintWizard> GetAllLinesToPrintWizardModificationEcran()
        {
            List<LineToPrintWizard> linesToPrintWizard = new List<LineToPrintWizard>();
            foreach (var modifEcran in Phasage.GetAllActionsOfType(EnumActions.ModificationRaideurEcran, false))
            {
                var nodeName = string.Format("{0} ({1} {2})",
                    Project.Localizer["KReaPrintAssistantsTab.ModificationRaideurEcran", LocalizedGroup.Controls],
                    Project.Localizer["KReaPrintAssistantsTab.Phase", LocalizedGroup.Controls],
                    ((ActionModificationRaideurEcran)modifEcran).ParentPhase.IndexInOrderedPhaseList);

                linesToPrintWizard.Add(
                    ((ActionModificationRaideurEcran)modifEcran).AssistantParoi.GetLineToPrintWizard(nodeName));
            }
            return linesToPrintWizard;
        }
        private List<LineToPrintWizard> GetAllLinesToPrintWizardRehausseEcran()
        {
            List<LineToPrintWizard> linesToPrintWizard = new List<LineToPrintWizard>();
            foreach (var rehausseEcran in Phasage.GetAllActionsOfType(EnumActions.RehausseEcran, false))
            {
                var nodeName = string.Format("{0} ({1} {2})",
                    Project.Localizer["KReaPrintAssistantsTab.RehausseEcran", LocalizedGroup.Controls],
                    Project.Localizer["KReaPrintAssistantsTab.Phase", LocalizedGroup.Controls],
                    ((ActionRehausseEcran)rehausseEcran).ParentPhase.IndexInOrderedPhaseList);

                linesToPrintWizard.Add(
                    ((ActionRehausseEcran)rehausseEcran).AssistantParoi.GetLineToPrintWizard(nodeName));
            }

            return linesToPrintWizard;
        }
        /// <summary>
        /// Anchors without an AssistantTirantv2 are skipped, and each line is tied to the action's
        /// NumeroAction.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardTirants()
        {
            List<LineToPrintWizard> linesToPrintWizard = new List<LineToPrintWizard>();
            foreach (var tir in Phasage.GetAllActionsOfType(EnumActions.Tirant, false))
            {
                if (((ActionTirant)tir).AssistantTirantv2 != null)
                {
                    linesToPrintWizard.Add(((ActionTirant)tir).AssistantTirantv2.GetLineToPrintWizard(((ActionTirant)tir).NumeroAction));
                }
            }

            return linesToPrintWizard;
        }
        /// <summary>
        /// Same pattern as anchors: actions without an assistant are skipped, and the returned line
        /// is cast to LineToPrintWizard.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardAncragesLiaison()
        {
            List<LineToPrintWizard> linesToPrintWizard = new List<LineToPrintWizard>();
            foreach (var ancrageLiaison in Phasage.GetAllActionsOfType(EnumActions.AncrageLiaison, false))
            {
                if (((ActionAncrageLiaison)ancrageLiaison).AssistantAncrageLiaison != null)
                {
                    linesToPrintWizard.Add((LineToPrintWizard)((ActionAncrageLiaison)ancrageLiaison).AssistantAncrageLiaison.GetLineToPrintWizard(((ActionAncrageLiaison)ancrageLiaison).NumeroAction));
                }
            }

            return linesToPrintWizard;
        }
        #endregion
        #endregion
        /// <summary>
        /// Raised after SaveTo each time a save is requested.
        /// </summary>
        public event Action<DonneesProjet> Updated;
        /// <summary>
        /// Listeners of SaveTo are notified before Updated listeners, and both receive this
        /// instance.
        /// </summary>
        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            SaveTo?.Invoke(this);
            if(Updated != null)
            {
                Updated(this);
            }
            
        }
        public event Action<DonneesProjet> SaveTo;
        /// <summary>
        /// Reacts only when no source type is given or the type is exactly this one. Subclass types
        /// passed in are ignored.
        /// </summary>
        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            if(mySourceType == null || mySourceType == GetType())
            {
                // Save and update listeners are dropped before unsubscribe listeners are told.
                Updated = null;
                SaveTo = null;
                // ShallUnsubscribe fires once and is then cleared, so a second matching call
                // raises nothing.
                ShallUnsubscribe?.Invoke(this);
                ShallUnsubscribe = null;
            }
        }
        public event Action<DonneesProjet> ShallUnsubscribe;

        /// <summary>
        /// Inserts at the given position without sorting, so the layer keeps that place and its
        /// number until the next sort.
        /// </summary>
        public void InsertCouchesSol(int atIndex, Soil newSoil)
        {
            _couchesSol.Insert(atIndex, newSoil);
            CalculateSoilIndexes();
        }

        /// <summary>
        /// Renumbers the remaining layers. A soil not in the list removes nothing, but renumbering
        /// still runs.
        /// </summary>
        public void RemoveSoil(Soil soilToEdit)
        {
            _couchesSol.Remove(soilToEdit);
            CalculateSoilIndexes();
        }
    }
}
