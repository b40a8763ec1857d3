using System.Collections.Generic;
using System.Linq;
using QuaviFen.Actions;
using QuaviFen.DonneesInitiales;

namespace QuaviFen
{
    /// <summary>
    /// Ancrages du projet par type, dans l'ordre de numérotation du moteur de calcul :
    /// 1 tirant, 2 buton, 3 lierne, 4 liaison entre écrans, 5 encastrement, 6 appui surfacique, 7 dalle.
    /// Seules les actions d'activation comptent (une désactivation ou une modification désigne l'ancrage activé) ;
    /// l'écran 1 puis l'écran 2, sauf liaisons et dalles, communes aux deux écrans et prises sur l'écran 1.
    /// </summary>
    public class ProjectAnchorData
    {
        public ProjectAnchorData(Project project)
        {
            listeTirant = Collect(project, EnumActions.Tirant, true);
            listeButon = Collect(project, EnumActions.Buton, true);
            listeLierne = Collect(project, EnumActions.Lierne, true);
            listeLiaison = Collect(project, EnumActions.AncrageLiaison, false);
            listeEncastrement = Collect(project, EnumActions.Encastrement, true);
            listeAppuiSurfacique = Collect(project, EnumActions.AppuiSurfacique, true);
            listeDalle = Collect(project, EnumActions.Dalle, false);
        }

        public List<ActionDesactivable> listeTirant { get; private set; }
        public List<ActionDesactivable> listeButon { get; private set; }
        public List<ActionDesactivable> listeLierne { get; private set; }
        public List<ActionDesactivable> listeLiaison { get; private set; }
        public List<ActionDesactivable> listeEncastrement { get; private set; }
        public List<ActionDesactivable> listeAppuiSurfacique { get; private set; }
        public List<ActionDesactivable> listeDalle { get; private set; }

        /// <summary>
        /// Liste d'un code de type d'ancrage du moteur (1 à 7), null pour un autre code
        /// </summary>
        public List<ActionDesactivable> GetListe(int codeType)
        {
            switch (codeType)
            {
                case 1: return listeTirant;
                case 2: return listeButon;
                case 3: return listeLierne;
                case 4: return listeLiaison;
                case 5: return listeEncastrement;
                case 6: return listeAppuiSurfacique;
                case 7: return listeDalle;
                default: return null;
            }
        }

        private static List<ActionDesactivable> Collect(Project project, EnumActions type, bool bothWalls)
        {
            List<ActionDesactivable> list = Activations(project.DonneesProjet1, type);
            if (bothWalls && project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && project.DonneesProjet2 != null)
                list.AddRange(Activations(project.DonneesProjet2, type));
            return list;
        }

        private static List<ActionDesactivable> Activations(DonneesProjet donnees, EnumActions type)
        {
            if (donnees?.Phasage == null) return new List<ActionDesactivable>();
            return donnees.Phasage.GetAllActionsOfType(type, false).OfType<ActionDesactivable>()
                .Where(a => a.TypeActivation == EnumActiverDesactiver.Activer).ToList();
        }
    }
}
