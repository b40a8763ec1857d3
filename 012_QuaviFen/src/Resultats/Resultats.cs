/*
 * Per-phase result records. ELS and ELU results share a base that holds anchor forces keyed by
 * action and the characteristic extremes, and each subclass derives its level and displacement
 * extremes from its own result lines. ResultatsCombinaisons gathers the per-combination results of
 * two écrans, and CalculeEnveloppe merges each set by level into envelope results. After a project
 * is read, UpdateReferencesAfterProjectLoad must run so that the anchor dictionary keys point at
 * the phasage's own actions. LigneResultatSynthese is a flat row built from these values, and
 * ICombinaisonsDecoder declares how combination results are obtained for a phase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaviFen.Actions;
using QuaviFen.ConvertibleData;
using QuaviFen.Serialization;

namespace QuaviFen.Resultats
{
    /// <summary>
    /// Type de vérification
    /// </summary>
    public enum EnumTypeVerification
    {
        ELS,
        ELU
    }

    /// <summary>
    /// Efforts dans un ancrage
    /// </summary>
    public class ResultatsEffortsAncrage
    {
        public ResultatsEffortsAncrage()
        {
            // Both Data objects exist from construction, so GetMax can call CopyFrom on a new
            // instance without null checks.
            Effort = new Data("F", EnumDataType.Effort);
            Moment = new Data("M", EnumDataType.Moment);
        }

        /// <summary>
        /// Effort dans l'ancrage
        /// </summary>
        public Data Effort { get; set; }

        /// <summary>
        /// Moment de rappel de l'ancrage (encastrement)
        /// </summary>
        public Data Moment { get; set; }

        /// <summary>
        /// Efforts vides du même ancrage
        /// </summary>
        public static ResultatsEffortsAncrage GetEmpty(ResultatsEffortsAncrage model)
        {
            // Returns a new instance whose Effort and Moment are the fresh Data created by the
            // constructor.
            return new ResultatsEffortsAncrage();
        }

        /// <summary>
        /// Efforts les plus grands (en valeur absolue) de celui-ci et d'un autre (null accepté)
        /// </summary>
        public ResultatsEffortsAncrage GetMax(ResultatsEffortsAncrage other)
        {
            // A null other returns this very instance, not a new one, so a caller that changes the
            // result changes this object too.
            if (other == null) return this;
            ResultatsEffortsAncrage max = new ResultatsEffortsAncrage();
            // Effort and Moment are chosen independently, so the result can pair the force of one
            // input with the moment of the other.
            max.Effort.CopyFrom(DataHelper.GetMinOrMaxData(Effort, other.Effort, true));
            max.Moment.CopyFrom(DataHelper.GetMinOrMaxData(Moment, other.Moment, true));
            return max;
        }
    }

    /// <summary>
    /// Résultats ELS d'une phase
    /// </summary>
    public class ResultatsELS : ResultatsELSBase
    {
        public ResultatsELS()
        {
            // The list starts empty, so CalculeMinMax returns early until lines are added.
            LignesResultats = new List<LigneResultatsELS>();
        }

        public List<LigneResultatsELS> LignesResultats { get; set; }

        /// <summary>
        /// Niveaux et déplacements extrêmes des lignes
        /// </summary>
        public void CalculeMinMax()
        {
            // LINQ Max and Min throw on an empty sequence; returning here leaves NiveauMax,
            // NiveauMin and both displacement extremes at their previous values.
            if (LignesResultats.Count == 0) return;
            // Lines at levels 2, -5 and -12 give NiveauMax 2 and NiveauMin -12.
            NiveauMax = LignesResultats.Max(l => l.Niveau.Value);
            NiveauMin = LignesResultats.Min(l => l.Niveau.Value);
            // Signed comparison, not absolute. Writing into Value keeps the Data objects created
            // by the base constructor, so references to them held elsewhere stay valid.
            ValeurCaracteristiqueDeplacementMax.Value = LignesResultats.Max(l => l.Deplacement.Value);
            ValeurCaracteristiqueDeplacementMin.Value = LignesResultats.Min(l => l.Deplacement.Value);
        }
    }

    /// <summary>
    /// Résultats ELU d'une phase
    /// </summary>
    public class ResultatsELU : ResultatsELSBase
    {
        /// <summary>
        /// Méthode des résultats ELU
        /// </summary>
        public enum EnumTypeResultatELU
        {
            Standard,
            MISS,
            MEL
        }

        public ResultatsELU()
        {
            LignesResultats = new List<LigneResultatsELU>();
            // LignesVerifBilanKranz inside it stays null until assigned.
            VerifBilanKranz = new VerifBilanKranz();
            ValeurCalculMomentMax = new Data("Md,max", EnumDataType.Moment);
            ValeurCalculMomentMin = new Data("Md,min", EnumDataType.Moment);
            ValeurCalculEffortTranchantMax = new Data("Vd,max", EnumDataType.Effort);
            ValeurCalculEffortTranchantMin = new Data("Vd,min", EnumDataType.Effort);
        }

        public List<LigneResultatsELU> LignesResultats { get; set; }

        public VerifBilanKranz VerifBilanKranz { get; set; }

        public Data ValeurCalculMomentMax { get; set; }
        public Data ValeurCalculMomentMin { get; set; }
        public Data ValeurCalculEffortTranchantMax { get; set; }
        public Data ValeurCalculEffortTranchantMin { get; set; }

        /// <summary>
        /// Same computation as ResultatsELS.CalculeMinMax, but over the ELU line type. An empty
        /// list returns early and leaves the previous extremes.
        /// </summary>
        public void CalculeMinMax()
        {
            if (LignesResultats.Count == 0) return;
            NiveauMax = LignesResultats.Max(l => l.Niveau.Value);
            NiveauMin = LignesResultats.Min(l => l.Niveau.Value);
            ValeurCaracteristiqueDeplacementMax.Value = LignesResultats.Max(l => l.Deplacement.Value);
            ValeurCaracteristiqueDeplacementMin.Value = LignesResultats.Min(l => l.Deplacement.Value);
        }

        /// <summary>
        /// Extrêmes des valeurs de calcul
        /// </summary>
        public void UpdateMinMaxValeurCalcul()
        {
            // An empty list returns here, leaving the previous design extremes unchanged.
            if (LignesResultats.Count == 0) return;
            // Signed: design moments 30, -45 and 10 give Md,max 30 and Md,min -45. This differs
            // from the envelope, which ranks lines by absolute moment.
            ValeurCalculMomentMax.Value = LignesResultats.Max(l => l.ValeurCalculMomentFlechissant.Value);
            ValeurCalculMomentMin.Value = LignesResultats.Min(l => l.ValeurCalculMomentFlechissant.Value);
            ValeurCalculEffortTranchantMax.Value = LignesResultats.Max(l => l.ValeurCalculEffortTranchant.Value);
            ValeurCalculEffortTranchantMin.Value = LignesResultats.Min(l => l.ValeurCalculEffortTranchant.Value);
        }
    }

    /// <summary>
    /// Valeurs communes aux résultats ELS et ELU d'une phase
    /// </summary>
    public abstract class ResultatsELSBase
    {
        protected ResultatsELSBase()
        {
            // Every Data is created here, so subclasses and callers can set Value directly without
            // null checks.
            ResultatsEffortsAncrages = new SerializableDictionary<KReaAction, ResultatsEffortsAncrage>();
            ValeurCaracteristiqueDeplacementMax = new Data("dmax", EnumDataType.PetiteDistance);
            ValeurCaracteristiqueDeplacementMin = new Data("dmin", EnumDataType.PetiteDistance);
            ValeurCaracteristiqueResultanteButeeMobiliseeGauche = new Data("Bm,g", EnumDataType.Effort);
            ValeurCaracteristiqueResultanteButeeMobiliseeDroite = new Data("Bm,d", EnumDataType.Effort);
            ValeurCaracteristiqueResultanteButeeMobilisableGauche = new Data("Bt,g", EnumDataType.Effort);
            ValeurCaracteristiqueResultanteButeeMobilisableDroite = new Data("Bt,d", EnumDataType.Effort);
            RapportButeesCaracteristiquesGauche = new Data("Bt/Bm,g", EnumDataType.SansUnite2Decimales);
            RapportButeesCaracteristiquesDroite = new Data("Bt/Bm,d", EnumDataType.SansUnite2Decimales);
        }

        public SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ResultatsEffortsAncrages { get; set; }
        public int NbIterations { get; set; }
        public bool AConverge { get; set; }
        public EnumCoteParoi CoteButee { get; set; }
        public double NiveauMax { get; set; }
        public double NiveauMin { get; set; }
        public Data ValeurCaracteristiqueDeplacementMax { get; set; }
        public Data ValeurCaracteristiqueDeplacementMin { get; set; }
        public Data ValeurCaracteristiqueResultanteButeeMobiliseeGauche { get; set; }
        public Data ValeurCaracteristiqueResultanteButeeMobiliseeDroite { get; set; }
        public Data ValeurCaracteristiqueResultanteButeeMobilisableGauche { get; set; }
        public Data ValeurCaracteristiqueResultanteButeeMobilisableDroite { get; set; }
        public Data RapportButeesCaracteristiquesGauche { get; set; }
        public Data RapportButeesCaracteristiquesDroite { get; set; }

        /// <summary>
        /// Rapport des butées du côté de la butée
        /// </summary>
        public Data RapportDesButeesCaracteristiques
        {
            // Any value other than Droite, including an unset one, yields the left ratio.
            get { return CoteButee == EnumCoteParoi.Droite ? RapportButeesCaracteristiquesDroite : RapportButeesCaracteristiquesGauche; }
        }

        /// <summary>
        /// Après lecture d'un projet, les clés des efforts d'ancrage sont remplacées par les actions du phasage de même identifiant
        /// </summary>
        public void UpdateReferencesAfterProjectLoad(Phasage phasage)
        {
            // A null or empty dictionary is left as it is, not replaced.
            if (ResultatsEffortsAncrages == null || ResultatsEffortsAncrages.Count == 0) return;
            // A new dictionary is built because a key cannot be swapped in place, nor can the
            // dictionary be changed while it is being enumerated.
            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> relinked = new SerializableDictionary<KReaAction, ResultatsEffortsAncrage>();
            foreach (var pair in ResultatsEffortsAncrages)
            {
                // If the phasage has no action with that Identifiant, the old key is kept, so the
                // entry is never dropped for lack of a match.
                KReaAction action = ActionHelper.GetActionInPhasageByGUID(phasage, pair.Key.Identifiant) ?? pair.Key;
                // Indexer assignment: if two old keys resolve to the same action, the later value
                // overwrites the earlier one and the entry count shrinks.
                relinked[action] = pair.Value;
            }
            // The whole dictionary is replaced at once, so a reader never sees a half-relinked
            // set.
            ResultatsEffortsAncrages = relinked;
        }

        /// <summary>
        /// La butée est du côté où la butée mobilisée est la plus grande
        /// </summary>
        public void ActualiseCoteButee(Phase phase)
        {
            // Strictly greater: right 130 and left 120 give Droite, while equal values of 120 and
            // 120 give Gauche.
            CoteButee = ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value > ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value
                ? EnumCoteParoi.Droite
                : EnumCoteParoi.Gauche;
        }
    }

    /// <summary>
    /// Résultats ELU avec la vérification de Kranz (MISS)
    /// </summary>
    public class ResultatsELUMISS : ResultatsELU
    {
        public ResultatsELUMISS()
        {
            // The Kranz check comes from the ResultatsELU constructor, so after construction all
            // three check objects exist.
            VerifBilanVertMISS = new VerifBilanVertical();
            VerifDefButMISS = new VerifDefBut();
        }

        public VerifBilanVertical VerifBilanVertMISS { get; set; }

        public VerifDefBut VerifDefButMISS { get; set; }
    }

    /// <summary>
    /// Vérification du bilan vertical
    /// </summary>
    public class VerifBilanVertical
    {
        public VerifBilanVertical()
        {
            ResultanteEffortsVerticaux = new Data("R", EnumDataType.Effort);
        }

        public Data ResultanteEffortsVerticaux { get; set; }
    }

    /// <summary>
    /// Vérification de la défense en butée
    /// </summary>
    public class VerifDefBut
    {
        /// <summary>
        /// False until set by whatever performs the check.
        /// </summary>
        public bool EstJustifie { get; set; }
    }

    /// <summary>
    /// Vérification de la défense en butée de la méthode MEL
    /// </summary>
    public class VerifDefButMEL : VerifDefBut
    {
        /// <summary>
        /// Stored next to EstJustifie; it is false by default.
        /// </summary>
        public bool MethodeDReussie { get; set; }
    }

    /// <summary>
    /// Résultats ELU de la méthode MEL
    /// </summary>
    public class ResultatsELUMEL : ResultatsELU
    {
        public ResultatsELUMEL()
        {
            // The property initializer of VerifBilanVertMEL runs before this body, so both check
            // objects exist after construction.
            VerifDefButMEL = new VerifDefButMEL();
        }

        public VerifDefButMEL VerifDefButMEL { get; set; }

        public VerifBilanVertical VerifBilanVertMEL { get; set; } = new VerifBilanVertical();
    }

    /// <summary>
    /// Vérification de Kranz
    /// </summary>
    public class VerifBilanKranz
    {
        public EnumCoteParoi CoteMassif { get; set; }

        /// <summary>
        /// No constructor assigns this list, so it is null until set; readers must check for null.
        /// </summary>
        public List<LigneVerifBilanKranz> LignesVerifBilanKranz { get; set; }
    }

    /// <summary>
    /// Ligne de la vérification de Kranz
    /// </summary>
    public class LigneVerifBilanKranz
    {
        /// <summary>
        /// Vérification satisfaite
        /// </summary>
        public bool IsOk { get; set; }

        public int Phase { get; set; }
        public int Ecran { get; set; }
        public EnumCoteParoi Cote { get; set; }
        public double[] Valeurs { get; set; }
    }

    /// <summary>
    /// Résultats d'une combinaison pour un écran : ELS et ELU, un par combinaison
    /// </summary>
    public class ResultatsCombinaisonsEcran
    {
        public ResultatsCombinaisonsEcran()
        {
            ResultatsELS = new List<ResultatsELS>();
            ResultatsELU = new List<ResultatsELU>();
        }

        public List<ResultatsELS> ResultatsELS { get; set; }

        public List<ResultatsELU> ResultatsELU { get; set; }
    }

    /// <summary>
    /// Résultats des combinaisons de charges d'une phase, pour les deux écrans
    /// </summary>
    public class ResultatsCombinaisons
    {
        public ResultatsCombinaisons()
        {
            // Both containers exist from construction, so the null checks in EnveloppeELS and
            // EnveloppeELU only matter if a property is later set to null.
            ResultatEcran1 = new ResultatsCombinaisonsEcran();
            ResultatEcran2 = new ResultatsCombinaisonsEcran();
        }

        public ResultatsCombinaisonsEcran ResultatEcran1 { get; set; }

        public ResultatsCombinaisonsEcran ResultatEcran2 { get; set; }

        /// <summary>
        /// Enveloppe des combinaisons de l'écran 1 (ELS, ELU)
        /// </summary>
        public ResultatsELS EnveloppeELSEcran1 { get; private set; }
        /// <summary>
        /// These envelopes have private setters and are written only by CalculeEnveloppe. They are
        /// null before it runs, and null for an écran without results of that kind.
        /// </summary>
        public ResultatsELU EnveloppeELUEcran1 { get; private set; }
        public ResultatsELS EnveloppeELSEcran2 { get; private set; }
        public ResultatsELU EnveloppeELUEcran2 { get; private set; }

        /// <summary>
        /// Enveloppes des combinaisons : à chaque niveau, la ligne de plus grand moment
        /// </summary>
        public void CalculeEnveloppe()
        {
            // Each envelope is computed on its own, so an écran with ELU results but no ELS
            // results gets a null ELS envelope and a filled ELU one.
            EnveloppeELSEcran1 = EnveloppeELS(ResultatEcran1);
            EnveloppeELUEcran1 = EnveloppeELU(ResultatEcran1);
            EnveloppeELSEcran2 = EnveloppeELS(ResultatEcran2);
            EnveloppeELUEcran2 = EnveloppeELU(ResultatEcran2);
        }

        private static ResultatsELS EnveloppeELS(ResultatsCombinaisonsEcran ecran)
        {
            // No combinations gives null rather than an empty result.
            if (ecran == null || ecran.ResultatsELS.Count == 0) return null;
            ResultatsELS env = new ResultatsELS();
            // Lines of all combinations are flattened and grouped by exact Niveau value, so levels
            // that differ only by rounding form separate groups. Each group keeps its line with
            // the largest absolute characteristic moment: at level -3, moments of -80 and 60 keep
            // the -80 line. OrderByDescending is stable, so on a tie the line from the earlier
            // combination wins.
            env.LignesResultats.AddRange(ecran.ResultatsELS.SelectMany(r => r.LignesResultats).GroupBy(l => l.Niveau.Value)
                .Select(g => g.OrderByDescending(l => Math.Abs(l.ValeurCaracteristiqueMomentFlechissant.Value)).First()));
            // Only the level and displacement extremes are derived; the envelope's anchor forces
            // and butée values keep their constructor state.
            env.CalculeMinMax();
            return env;
        }

        private static ResultatsELU EnveloppeELU(ResultatsCombinaisonsEcran ecran)
        {
            if (ecran == null || ecran.ResultatsELU.Count == 0) return null;
            ResultatsELU env = new ResultatsELU();
            // ELU lines are ranked by the design moment rather than the characteristic one used
            // for ELS.
            env.LignesResultats.AddRange(ecran.ResultatsELU.SelectMany(r => r.LignesResultats).GroupBy(l => l.Niveau.Value)
                .Select(g => g.OrderByDescending(l => Math.Abs(l.ValeurCalculMomentFlechissant.Value)).First()));
            env.CalculeMinMax();
            // Must follow the line selection, since the design extremes are read from the kept
            // lines.
            env.UpdateMinMaxValeurCalcul();
            return env;
        }
    }

    /// <summary>
    /// Ligne du tableau de synthèse des résultats d'une phase (ou d'une combinaison, ou des totaux)
    /// </summary>
    public class LigneResultatSynthese
    {
        /// <summary>
        /// Shorter form for standard results: defence in butée and Kranz balance count as
        /// satisfied, and the total resultant is a new empty "R" force.
        /// </summary>
        public LigneResultatSynthese(int numeroPhase, Data deplacementEnTete, Data deplacementMax, Data momentMax, Data normalMax, Data effortTranchantMax, Data rapportButee,
            Data valeurCalculMomentMax, Data valeurCalculNormalMax, Data valeurCalculEffortTranchantMax,
            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> listEffortsAncrages)
            : this(numeroPhase, deplacementEnTete, deplacementMax, momentMax, normalMax, effortTranchantMax, rapportButee, ResultatsELU.EnumTypeResultatELU.Standard,
                valeurCalculMomentMax, valeurCalculNormalMax, valeurCalculEffortTranchantMax, listEffortsAncrages, true, new Data("R", EnumDataType.Effort), true)
        {
        }

        public LigneResultatSynthese(int numeroPhase, Data deplacementEnTete, Data deplacementMax, Data momentMax, Data normalMax, Data effortTranchantMax, Data rapportButee,
            ResultatsELU.EnumTypeResultatELU typeResultat, Data valeurCalculMomentMax, Data valeurCalculNormalMax, Data valeurCalculEffortTranchantMax,
            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> listEffortsAncrages, bool defenseButeeOk, Data resultanteTotale, bool bilanKranzOk)
        {
            NumeroPhase = numeroPhase;
            // No constructor takes a combination number, so it is always -1 here; rows for a
            // combination need it assigned afterwards.
            NumeroCombinaison = -1;
            DeplacementEnTete = deplacementEnTete;
            DeplacementMax = deplacementMax;
            MomentMax = momentMax;
            NormalMax = normalMax;
            EffortTranchantMax = effortTranchantMax;
            RapportButee = rapportButee;
            TypeResultat = typeResultat;
            ValeurCalculMomentMax = valeurCalculMomentMax;
            ValeurCalculNormalMax = valeurCalculNormalMax;
            ValeurCalculEffortTranchantMax = valeurCalculEffortTranchantMax;
            // The dictionary reference itself is stored, so later changes to the caller's
            // dictionary show in this row.
            ListEffortsAncrages = listEffortsAncrages;
            DefenseButeeOk = defenseButeeOk;
            ResultanteTotale = resultanteTotale;
            BilanKranzOk = bilanKranzOk;
        }

        public int NumeroPhase { get; set; }
        public int NumeroCombinaison { get; set; }
        public Data DeplacementEnTete { get; set; }
        public Data DeplacementMax { get; set; }
        public Data MomentMax { get; set; }
        public Data NormalMax { get; set; }
        public Data EffortTranchantMax { get; set; }
        public Data RapportButee { get; set; }
        public ResultatsELU.EnumTypeResultatELU TypeResultat { get; set; }
        public Data ValeurCalculMomentMax { get; set; }
        public Data ValeurCalculNormalMax { get; set; }
        public Data ValeurCalculEffortTranchantMax { get; set; }
        public SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ListEffortsAncrages { get; set; }
        public bool DefenseButeeOk { get; set; }
        public Data ResultanteTotale { get; set; }
        public bool BilanKranzOk { get; set; }
    }

    /// <summary>
    /// Lecture des résultats des combinaisons de charges
    /// </summary>
    public interface ICombinaisonsDecoder
    {
        /// <summary>
        /// All load combinations of the phase.
        /// </summary>
        ResultatsCombinaisons GetResultatsCombinaisonsForPhase(Phase phase);

        /// <summary>
        /// A single given combination of the phase, with results returned in the same container
        /// type.
        /// </summary>
        ResultatsCombinaisons GetResultatsCombinaisonForPhase(Phase phase, CasDeCharges.Combinaison combinaison);
    }
}
