using QuaviFen.Actions;
using QuaviFen.CasDeCharges;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales.CoefPartiels;

namespace QuaviFen.DonneesInitiales
{
    /// <summary>
    /// Type de projet : un écran, deux écrans, ou écran 3D
    /// </summary>
    public enum EnumTypeProjet
    {
        SimpleEcran,
        DoubleEcran,
        Ecran3D,

        /// <summary>
        /// Projet repris d'une version antérieure, sans résultats à relire
        /// </summary>
        Migration
    }

    /// <summary>
    /// Niveaux saisis en cotes (altitudes) ou en profondeurs
    /// </summary>
    public enum EnumTypeProjetCotesProfondeurs
    {
        Cotes,
        Profondeurs
    }

    /// <summary>
    /// Méthode d'ancrage des tirants et butons
    /// </summary>
    public enum EnumMethodeAncrage
    {
        Simplifiee,
        EnDeuxTemps
    }

    /// <summary>
    /// Options de calcul du projet
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(ProjectOptionsDoubleEcran))]
    public class ProjectOptions
    {
        public ProjectOptions()
        {
            TypeProjet = EnumTypeProjet.SimpleEcran;
            TypeProjetCotesProfondeurs = EnumTypeProjetCotesProfondeurs.Cotes;
            CombinaisonsDeCharges = new TableauCombinaisons();
            NbIterationParPhase = new Data("nbIter", 100, EnumDataType.Entier);
            PrecisionGeometrie = new Data("ε", 0.001, EnumDataType.DistanceCote);
            PartialCoefs = new CoefficientsPartiels();
        }

        public EnumTypeProjet TypeProjet { get; set; }

        public EnumTypeProjetCotesProfondeurs TypeProjetCotesProfondeurs { get; set; }

        public TableauCombinaisons CombinaisonsDeCharges { get; set; }

        public bool EffectuerVerificationsELU { get; set; }

        public Data NbIterationParPhase { get; set; }

        public Data PrecisionGeometrie { get; set; }

        public CoefficientsPartiels PartialCoefs { get; set; }

        public OptionTalusRisberme.EnumMethodeTalusRisberme MethodeTalusRisberme { get; set; }

        public ActionOptionKranz.EnumMethodeCalculKranz MethodeCalculKranz { get; set; }

        public EnumMethodeAncrage MethodeAncrageTirantLiaison { get; set; }

        public EnumMethodeAncrage MethodeAncrageButonSimplifie { get; set; }

        public EnumModeDeDefinitionGradient ModeDeDefinitionGradient { get; set; }

        public Data PoidsVolumiqueEau { get; set; } = new Data("γw", 10, EnumDataType.PoidsVolumique);
    }

    /// <summary>
    /// Options d'un projet à deux écrans : distance entre les écrans
    /// </summary>
    public class ProjectOptionsDoubleEcran : ProjectOptions
    {
        public ProjectOptionsDoubleEcran()
        {
            TypeProjet = EnumTypeProjet.DoubleEcran;
            DistanceEntreEcrans = new Data("L", EnumDataType.DistanceCote);
        }

        public Data DistanceEntreEcrans { get; set; }
    }
}

namespace QuaviFen
{
    /// <summary>
    /// Grandeur saisie aux points des gradients hydrauliques
    /// </summary>
    public enum EnumModeDeDefinitionGradient
    {
        PoteniellHydraulique,
        PressionHydraulique
    }
}
