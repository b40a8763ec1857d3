using QuaviFen.Actions;
using QuaviFen.ConvertibleData;

namespace QuaviFen
{
    /// <summary>
    /// Questions sur l'écran d'une phase
    /// </summary>
    public static class ProjectHelper
    {
        /// <summary>
        /// Vrai si la cote est sur l'écran de la phase (bornes comprises si demandé)
        /// </summary>
        public static bool IsCoteOnEcran(Data cote, Phase phase, bool includingTopCote, bool includingBottomCote)
        {
            return phase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(cote, phase.IndexInOrderedPhaseList, includingTopCote, includingBottomCote);
        }

        /// <summary>
        /// Pied de l'écran à la phase, approfondissements compris (hors action ignorée)
        /// </summary>
        public static Data GetWallBottomAtPhase(Phase phase, KReaAction ignoreAction = null)
        {
            return phase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetBottomWallValueIncludingApprofondissement(phase, ignoreAction as ActionRehausseEcran);
        }
    }
}
