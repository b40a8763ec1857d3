using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Point du diagramme des pressions imposées
    /// </summary>
    public class PointPressionsImposees
    {
        /// <summary>
        /// Colonne importée d'un diagramme
        /// </summary>
        public enum EnumDataPBImposee
        {
            Pression,
            Coefficient
        }

        public PointPressionsImposees()
        {
            Cote = new Data("z", EnumDataType.DistanceCote);
            Pression = new Data("p", EnumDataType.Pression);
        }

        public Data Cote { get; set; }

        public Data Pression { get; set; }
    }
}

namespace QuaviFen.Actions.Obsoletes
{
    /// <summary>
    /// Point d'un diagramme hydraulique
    /// </summary>
    public class PointHydraulique
    {
        public PointHydraulique()
        {
            Cote = new Data("z", EnumDataType.DistanceCote);
            Pression = new Data("u", EnumDataType.Pression);
        }

        public Data Cote { get; set; }

        public Data Pression { get; set; }

        /// <summary>
        /// Tri des points du haut vers le bas
        /// </summary>
        public static int ComparePointsByCote(Project project, PointHydraulique a, PointHydraulique b)
        {
            return project.ProjectOptions.TypeProjetCotesProfondeurs == DonneesInitiales.EnumTypeProjetCotesProfondeurs.Cotes
                ? b.Cote.Value.CompareTo(a.Cote.Value)
                : a.Cote.Value.CompareTo(b.Cote.Value);
        }
    }
}
