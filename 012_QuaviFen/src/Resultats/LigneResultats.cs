/*
 * Holds one level of a phase's results as Data objects, each built with a symbol and a unit type.
 * The plain ELS line keeps characteristic values, the ELU subclass adds design values and integer
 * indices, and the MEL subclass adds one more moment. GetDataColonne maps a column enum to one of
 * these Data objects. CopyFrom overrides run through the chain by calling base first, so each
 * level copies only the fields it declares. Phasage envelopes group these lines by Niveau.Value
 * and keep the one with the largest absolute moment.
 */
using System;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Resultats
{
    /// <summary>
    /// Ligne de résultats ELS d'une phase à un niveau de l'écran (valeurs caractéristiques)
    /// </summary>
    public class LigneResultatsELS
    {
        /// <summary>
        /// Colonnes de résultats d'une ligne
        /// </summary>
        public enum EnumColonnesResultats
        {
            /// <summary>
            /// Only some fields have a column here: the pressure fields have no member, so
            /// GetDataColonne cannot reach them. The three ValeurCalcul members have no case in the
            /// ELS switch and only resolve on an ELU line.
            /// </summary>
            Niveau,
            Rotation,
            Deplacement,
            ValeurCaracteristiqueMomentFlechissant,
            ValeurCaracteristiqueEffortTranchant,
            ValeurCaracteristiqueEffortNormal,
            ValeurCalculMomentFlechissant,
            ValeurCalculEffortTranchant,
            ValeurCalculEffortNormal,

            // Colonnes des enregistrements du moteur comparées pour écarter les lignes répétées
            N_Ctr,
            /// <summary>
            /// These engine columns have no fields of their own. GetDataColonne returns an existing
            /// result field for each of them, and PosVert, PosLat and Longueur are aliases in the
            /// same way.
            /// </summary>
            CaseGaucheMatricielle,
            CalculType,
            SpecType,
            PosLat,
            Longueur,
            PosVert
        }

        /// <summary>
        /// Creates every Data object so that no property starts null. The value constructor reaches
        /// this one through this() and then sets only .Value on the instances made here. CopyFrom
        /// likewise writes into these instances.
        /// </summary>
        public LigneResultatsELS()
        {
            // The symbol and the unit type are fixed here, and the value constructor never changes
            // them. Niveau is a DistanceCote, while the displacement uses the PetiteDistance type.
            Niveau = new Data("z", EnumDataType.DistanceCote);
            Rotation = new Data("θ", EnumDataType.SansUnite);
            Deplacement = new Data("d", EnumDataType.PetiteDistance);
            ValeurCaracteristiqueMomentFlechissant = new Data("M", EnumDataType.Moment);
            ValeurCaracteristiqueEffortTranchant = new Data("V", EnumDataType.Effort);
            ValeurCaracteristiquePressionHorizontaleGauche = new Data("ph,g", EnumDataType.Pression);
            ValeurCaracteristiquePressionHorizontaleDroite = new Data("ph,d", EnumDataType.Pression);
            ValeurCaracteristiquePressionEauGauche = new Data("u,g", EnumDataType.Pression);
            ValeurCaracteristiquePressionEauDroite = new Data("u,d", EnumDataType.Pression);
            ValeurCaracteristiquePressionVerticaleGauche = new Data("pv,g", EnumDataType.Pression);
            ValeurCaracteristiquePressionVerticaleDroite = new Data("pv,d", EnumDataType.Pression);
            ValeurCaracteristiquePousseeMobilisableGauche = new Data("pa,g", EnumDataType.Pression);
            ValeurCaracteristiquePousseeMobilisableDroite = new Data("pa,d", EnumDataType.Pression);
            ValeurCaracteristiqueButeeMobilisableGauche = new Data("pp,g", EnumDataType.Pression);
            ValeurCaracteristiqueButeeMobilisableDroite = new Data("pp,d", EnumDataType.Pression);
            ValeurCaracteristiquePressionDifferentielle = new Data("Δp", EnumDataType.Pression);
            ValeurCaracteristiqueEffortDeVoute = new Data("Nv", EnumDataType.Effort);
            ValeurCaracteristiqueEffortNormal = new Data("N", EnumDataType.Effort);
            PressionInitialeTerresGauche = new Data("p0,g", EnumDataType.Pression);
            PressionInitialeTerresDroite = new Data("p0,d", EnumDataType.Pression);
        }

        /// <summary>
        /// Ligne lue dans les résultats du moteur (colonnes 4 à 23 et 26 d'une ligne ok011)
        /// </summary>
        public LigneResultatsELS(double niveau, double rotation, double deplacement, double moment, double effortTranchant,
            int etatSolGauche, int etatSolDroite,
            double pressionHorizontaleGauche, double pressionHorizontaleDroite, double pressionEauGauche, double pressionEauDroite,
            double pressionVerticaleGauche, double pressionVerticaleDroite, double pousseeMobilisableGauche, double pousseeMobilisableDroite,
            double buteeMobilisableGauche, double buteeMobilisableDroite, double pressionDifferentielle, double effortDeVoute,
            double effortNormal, double pressionInitialeTerresGauche) : this()
        {
            // Each argument goes into the Value of the matching Data object created by this(). The
            // argument order must match the column order of the engine record the caller reads.
            Niveau.Value = niveau;
            Rotation.Value = rotation;
            Deplacement.Value = deplacement;
            ValeurCaracteristiqueMomentFlechissant.Value = moment;
            ValeurCaracteristiqueEffortTranchant.Value = effortTranchant;
            // The soil states are plain ints rather than Data, so they carry no unit. CopyFrom
            // copies them by simple assignment.
            EtatSolGauche = etatSolGauche;
            EtatSolDroite = etatSolDroite;
            ValeurCaracteristiquePressionHorizontaleGauche.Value = pressionHorizontaleGauche;
            ValeurCaracteristiquePressionHorizontaleDroite.Value = pressionHorizontaleDroite;
            ValeurCaracteristiquePressionEauGauche.Value = pressionEauGauche;
            ValeurCaracteristiquePressionEauDroite.Value = pressionEauDroite;
            ValeurCaracteristiquePressionVerticaleGauche.Value = pressionVerticaleGauche;
            ValeurCaracteristiquePressionVerticaleDroite.Value = pressionVerticaleDroite;
            ValeurCaracteristiquePousseeMobilisableGauche.Value = pousseeMobilisableGauche;
            ValeurCaracteristiquePousseeMobilisableDroite.Value = pousseeMobilisableDroite;
            ValeurCaracteristiqueButeeMobilisableGauche.Value = buteeMobilisableGauche;
            ValeurCaracteristiqueButeeMobilisableDroite.Value = buteeMobilisableDroite;
            ValeurCaracteristiquePressionDifferentielle.Value = pressionDifferentielle;
            ValeurCaracteristiqueEffortDeVoute.Value = effortDeVoute;
            ValeurCaracteristiqueEffortNormal.Value = effortNormal;
            PressionInitialeTerresGauche.Value = pressionInitialeTerresGauche;
        }

        public Data Niveau { get; set; }
        public Data Rotation { get; set; }
        public Data Deplacement { get; set; }
        public Data ValeurCaracteristiqueMomentFlechissant { get; set; }
        public Data ValeurCaracteristiqueEffortTranchant { get; set; }
        /// <summary>
        /// Soil state on each side, stored as the integer the engine gives, with no unit
        /// conversion.
        /// </summary>
        public int EtatSolGauche { get; set; }
        public int EtatSolDroite { get; set; }
        public Data ValeurCaracteristiquePressionHorizontaleGauche { get; set; }
        public Data ValeurCaracteristiquePressionHorizontaleDroite { get; set; }
        public Data ValeurCaracteristiquePressionEauGauche { get; set; }
        public Data ValeurCaracteristiquePressionEauDroite { get; set; }
        public Data ValeurCaracteristiquePressionVerticaleGauche { get; set; }
        public Data ValeurCaracteristiquePressionVerticaleDroite { get; set; }
        public Data ValeurCaracteristiquePousseeMobilisableGauche { get; set; }
        public Data ValeurCaracteristiquePousseeMobilisableDroite { get; set; }
        public Data ValeurCaracteristiqueButeeMobilisableGauche { get; set; }
        public Data ValeurCaracteristiqueButeeMobilisableDroite { get; set; }
        public Data ValeurCaracteristiquePressionDifferentielle { get; set; }
        public Data ValeurCaracteristiqueEffortDeVoute { get; set; }
        public Data ValeurCaracteristiqueEffortNormal { get; set; }
        public Data PressionInitialeTerresGauche { get; set; }
        public Data PressionInitialeTerresDroite { get; set; }

        /// <summary>
        /// Donnée d'une colonne
        /// </summary>
        public virtual Data GetDataColonne(EnumColonnesResultats colonne)
        {
            // Returns the line's own Data instance rather than a copy, so a caller that changes
            // the result changes the line itself.
            switch (colonne)
            {
                case EnumColonnesResultats.Niveau: return Niveau;
                case EnumColonnesResultats.Rotation: return Rotation;
                case EnumColonnesResultats.Deplacement: return Deplacement;
                case EnumColonnesResultats.ValeurCaracteristiqueMomentFlechissant: return ValeurCaracteristiqueMomentFlechissant;
                case EnumColonnesResultats.ValeurCaracteristiqueEffortTranchant: return ValeurCaracteristiqueEffortTranchant;
                case EnumColonnesResultats.ValeurCaracteristiqueEffortNormal: return ValeurCaracteristiqueEffortNormal;
                // An engine column returns the same instance as its counterpart. For example,
                // GetDataColonne(PosVert) and GetDataColonne(Niveau) are both this line's Niveau
                // object, and CaseGaucheMatricielle gives the characteristic moment.
                case EnumColonnesResultats.PosVert: return Niveau;
                case EnumColonnesResultats.PosLat: return Deplacement;
                case EnumColonnesResultats.Longueur: return Rotation;
                case EnumColonnesResultats.N_Ctr: return ValeurCaracteristiqueEffortNormal;
                case EnumColonnesResultats.CaseGaucheMatricielle: return ValeurCaracteristiqueMomentFlechissant;
                case EnumColonnesResultats.CalculType: return ValeurCaracteristiqueEffortTranchant;
                case EnumColonnesResultats.SpecType: return ValeurCaracteristiquePressionDifferentielle;
                // Any column without a case gives null. For example, ValeurCalculMomentFlechissant
                // asked of a plain ELS line returns null, so callers must check for it.
                default: return null;
            }
        }

        /// <summary>
        /// Copie de toutes les valeurs d'une autre ligne
        /// </summary>
        public virtual void CopyFrom(LigneResultatsELS other)
        {
            // Calls CopyFrom on this line's own Data objects and never reassigns the properties,
            // so the line keeps its own instances. Both other and each of its Data properties must
            // be non-null, or this throws a NullReferenceException.
            Niveau.CopyFrom(other.Niveau);
            Rotation.CopyFrom(other.Rotation);
            Deplacement.CopyFrom(other.Deplacement);
            ValeurCaracteristiqueMomentFlechissant.CopyFrom(other.ValeurCaracteristiqueMomentFlechissant);
            ValeurCaracteristiqueEffortTranchant.CopyFrom(other.ValeurCaracteristiqueEffortTranchant);
            // Copied by assignment because these are value-type ints.
            EtatSolGauche = other.EtatSolGauche;
            EtatSolDroite = other.EtatSolDroite;
            ValeurCaracteristiquePressionHorizontaleGauche.CopyFrom(other.ValeurCaracteristiquePressionHorizontaleGauche);
            ValeurCaracteristiquePressionHorizontaleDroite.CopyFrom(other.ValeurCaracteristiquePressionHorizontaleDroite);
            ValeurCaracteristiquePressionEauGauche.CopyFrom(other.ValeurCaracteristiquePressionEauGauche);
            ValeurCaracteristiquePressionEauDroite.CopyFrom(other.ValeurCaracteristiquePressionEauDroite);
            ValeurCaracteristiquePressionVerticaleGauche.CopyFrom(other.ValeurCaracteristiquePressionVerticaleGauche);
            ValeurCaracteristiquePressionVerticaleDroite.CopyFrom(other.ValeurCaracteristiquePressionVerticaleDroite);
            ValeurCaracteristiquePousseeMobilisableGauche.CopyFrom(other.ValeurCaracteristiquePousseeMobilisableGauche);
            ValeurCaracteristiquePousseeMobilisableDroite.CopyFrom(other.ValeurCaracteristiquePousseeMobilisableDroite);
            ValeurCaracteristiqueButeeMobilisableGauche.CopyFrom(other.ValeurCaracteristiqueButeeMobilisableGauche);
            ValeurCaracteristiqueButeeMobilisableDroite.CopyFrom(other.ValeurCaracteristiqueButeeMobilisableDroite);
            ValeurCaracteristiquePressionDifferentielle.CopyFrom(other.ValeurCaracteristiquePressionDifferentielle);
            ValeurCaracteristiqueEffortDeVoute.CopyFrom(other.ValeurCaracteristiqueEffortDeVoute);
            ValeurCaracteristiqueEffortNormal.CopyFrom(other.ValeurCaracteristiqueEffortNormal);
            PressionInitialeTerresGauche.CopyFrom(other.PressionInitialeTerresGauche);
            PressionInitialeTerresDroite.CopyFrom(other.PressionInitialeTerresDroite);
        }
    }

    /// <summary>
    /// Ligne de résultats ELU : les valeurs ELS plus les valeurs de calcul
    /// </summary>
    public class LigneResultatsELU : LigneResultatsELS
    {
        /// <summary>
        /// The base constructor runs first without being called here, so every ELS Data object also
        /// exists on an ELU line.
        /// </summary>
        public LigneResultatsELU()
        {
            // These are the design values. The inherited characteristic values stay separate
            // objects, so a line can hold both a moment M and a moment Md.
            ValeurCalculMomentFlechissant = new Data("Md", EnumDataType.Moment);
            ValeurCalculEffortTranchant = new Data("Vd", EnumDataType.Effort);
            ValeurCalculPressionDifferentielle = new Data("Δpd", EnumDataType.Pression);
            ValeurCalculEffortDeVoute = new Data("Nvd", EnumDataType.Effort);
            ValeurCalculEffortNormal = new Data("Nd", EnumDataType.Effort);
            PressionVerticaleTerresCotePoussee = new Data("pv,a", EnumDataType.Pression);
            PressionVerticaleTerresCoteButee = new Data("pv,p", EnumDataType.Pression);
            EffortVerticalTirants = new Data("Fv,t", EnumDataType.Effort);
            EffortVerticalForcesLineaires = new Data("Fv,f", EnumDataType.Effort);
            V_Miss = new Data("Vmiss", EnumDataType.Effort);
            MMiss = new Data("Mmiss", EnumDataType.Moment);
            N_Miss = new Data("Nmiss", EnumDataType.Effort);
        }

        /// <summary>
        /// Plain integer fields with no unit. CopyFrom fills them only when the source line is also
        /// an ELU line.
        /// </summary>
        public int Phase { get; set; }
        public int Ecran { get; set; }
        public int PhaseAncrage { get; set; }
        public int HypothesePoussee { get; set; }

        public Data ValeurCalculMomentFlechissant { get; set; }
        public Data ValeurCalculEffortTranchant { get; set; }
        public Data ValeurCalculPressionDifferentielle { get; set; }
        public Data ValeurCalculEffortDeVoute { get; set; }
        public Data ValeurCalculEffortNormal { get; set; }
        public Data PressionVerticaleTerresCotePoussee { get; set; }
        public Data PressionVerticaleTerresCoteButee { get; set; }
        public Data EffortVerticalTirants { get; set; }
        public Data EffortVerticalForcesLineaires { get; set; }
        /// <summary>
        /// V_Miss, MMiss and N_Miss are created and copied like the other design values, but
        /// GetDataColonne gives no access to them.
        /// </summary>
        public Data V_Miss { get; set; }
        public Data MMiss { get; set; }
        public Data N_Miss { get; set; }

        /// <summary>
        /// Adds only the three design columns, and every other column falls through to the base
        /// switch. So on an ELU line the engine aliases still give characteristic fields. For
        /// example, CalculType returns the characteristic shear, not the design shear Vd.
        /// </summary>
        public override Data GetDataColonne(EnumColonnesResultats colonne)
        {
            switch (colonne)
            {
                case EnumColonnesResultats.ValeurCalculMomentFlechissant: return ValeurCalculMomentFlechissant;
                case EnumColonnesResultats.ValeurCalculEffortTranchant: return ValeurCalculEffortTranchant;
                case EnumColonnesResultats.ValeurCalculEffortNormal: return ValeurCalculEffortNormal;
                default: return base.GetDataColonne(colonne);
            }
        }

        public override void CopyFrom(LigneResultatsELS other)
        {
            // Copies the ELS part first, which works even when other is a plain ELS line.
            base.CopyFrom(other);
            LigneResultatsELU elu = other as LigneResultatsELU;
            // If other is only an ELS line, the copy stops here. The design values and the integer
            // indices then keep what this line already held and are not reset.
            if (elu == null) return;
            // The integer indices are copied by assignment, and the Data fields are copied into
            // the existing instances, as in the base class.
            Phase = elu.Phase;
            Ecran = elu.Ecran;
            PhaseAncrage = elu.PhaseAncrage;
            HypothesePoussee = elu.HypothesePoussee;
            ValeurCalculMomentFlechissant.CopyFrom(elu.ValeurCalculMomentFlechissant);
            ValeurCalculEffortTranchant.CopyFrom(elu.ValeurCalculEffortTranchant);
            ValeurCalculPressionDifferentielle.CopyFrom(elu.ValeurCalculPressionDifferentielle);
            ValeurCalculEffortDeVoute.CopyFrom(elu.ValeurCalculEffortDeVoute);
            ValeurCalculEffortNormal.CopyFrom(elu.ValeurCalculEffortNormal);
            PressionVerticaleTerresCotePoussee.CopyFrom(elu.PressionVerticaleTerresCotePoussee);
            PressionVerticaleTerresCoteButee.CopyFrom(elu.PressionVerticaleTerresCoteButee);
            EffortVerticalTirants.CopyFrom(elu.EffortVerticalTirants);
            EffortVerticalForcesLineaires.CopyFrom(elu.EffortVerticalForcesLineaires);
            V_Miss.CopyFrom(elu.V_Miss);
            MMiss.CopyFrom(elu.MMiss);
            N_Miss.CopyFrom(elu.N_Miss);
        }
    }

    /// <summary>
    /// Ligne de résultats ELU de la méthode MEL
    /// </summary>
    public class LigneResultatsELUMEL : LigneResultatsELU
    {
        /// <summary>
        /// The ELU and ELS constructors run first, so M_Miss is added to a full set of objects. It
        /// is a separate object from the inherited MMiss, even though both carry the symbol Mmiss.
        /// </summary>
        public LigneResultatsELUMEL()
        {
            M_Miss = new Data("Mmiss", EnumDataType.Moment);
        }

        /// <summary>
        /// Moment de calcul MEL
        /// </summary>
        public Data M_Miss { get; set; }

        /// <summary>
        /// The copy runs through the chain MEL, then ELU, then ELS. From an ELU source that is not
        /// MEL, every field except M_Miss is filled. From an ELS source, only the ELS fields are
        /// filled.
        /// </summary>
        public override void CopyFrom(LigneResultatsELS other)
        {
            base.CopyFrom(other);
            LigneResultatsELUMEL mel = other as LigneResultatsELUMEL;
            // M_Miss is copied only when the source line is also a MEL line. Otherwise this line
            // keeps its current M_Miss.
            if (mel != null) M_Miss.CopyFrom(mel.M_Miss);
        }
    }
}
