using System.Collections.Generic;
using QuaviFen.CasDeCharges;
using QuaviFen.DonneesInitiales;
using QuaviFen.DonneesInitiales.CoefPartiels;

namespace QuaviFen
{
    /// <summary>
    /// Options du programme (préférences de l'utilisateur)
    /// </summary>
    public class ProgramOptions
    {
        public static ProgramOptions CurrentProgramOptions { get; set; } = new ProgramOptions();

        /// <summary>
        /// Options proposées pour un nouveau projet
        /// </summary>
        public ProjectOptions DefaultProjectOptions { get; set; } = new ProjectOptions();
    }

    /// <summary>
    /// Bibliothèque des sols de l'utilisateur
    /// </summary>
    public class ExternalDataSoils
    {
        public static ExternalDataSoils Instance { get; set; } = new ExternalDataSoils();

        public List<Soil> Soils { get; set; } = new List<Soil>();
    }

    /// <summary>
    /// Bibliothèque des pieux de l'utilisateur (noms)
    /// </summary>
    public class ExternalDataPiles
    {
        public static ExternalDataPiles Instance { get; set; } = new ExternalDataPiles();

        public List<string> Piles { get; set; } = new List<string>();
    }

    /// <summary>
    /// Bibliothèque des profilés de l'utilisateur (noms)
    /// </summary>
    public class ExternalDataSteelSections
    {
        public static ExternalDataSteelSections Instance { get; set; } = new ExternalDataSteelSections();

        public List<string> SteelSections { get; set; } = new List<string>();
    }

    /// <summary>
    /// Mise à niveau d'un projet d'une version antérieure : les parties absentes des anciens fichiers reçoivent
    /// leurs valeurs par défaut, puis les références sont rétablies
    /// </summary>
    public static class ProjectUpgrader
    {
        public static void UpgradeProject(Project project)
        {
            if (project.ProjectOptions.CombinaisonsDeCharges == null) project.ProjectOptions.CombinaisonsDeCharges = new TableauCombinaisons();
            if (project.ProjectOptions.PartialCoefs == null) project.ProjectOptions.PartialCoefs = new CoefficientsPartiels();
            if (project.ProjectOptions.NbIterationParPhase == null) project.ProjectOptions.NbIterationParPhase = new ProjectOptions().NbIterationParPhase;
            project.UpdateReferencesAfterProjectLoad();
        }
    }
}
