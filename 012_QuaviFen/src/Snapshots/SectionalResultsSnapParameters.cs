/*
 * Holds the settings of a sectional-results snapshot: an X/Y location, the wall or strut result
 * type, either an action or a screen number, three enum selections and a flag.
 * SnapshotFactory.CreateSectionalResultsSnapshot fills it, Snapshot.ToString reads it, and
 * Snapshot.Copy duplicates it through Copy.
 */
using QuaviFen.Actions;
using QuaviFen.Resultats;
using QuaviFen.Resultats.LigneResultatsELS;

namespace QuaviFen.Snapshots
{
    public class SectionalResultsSnapParameters
    {
        /// <summary>
        /// Set from a CoordinatesKey by the factory; ToString prints these values with plain double
        /// formatting and no unit.
        /// </summary>
        public double X { get; set; }
        public double Y { get; set; }

        public EnumWallStrutResultsType WallStrutResultsType { get; set; }

        /// <summary>
        /// Indique si le type de résultat à imprimer est un résultat écran (Action null) ou liernes (Action non null)
        /// </summary>
        public KReaAction CurrentAction { get; set; }

        /// <summary>
        /// Read by Snapshot.ToString only when CurrentAction is null.
        /// </summary>
        public int CurrentScreen { get; set; }

        public EnumMomentEffortDeVoute Moment { get; set; }
        public EnumEffortTranchantEffortNormal Effort { get; set; }

        public EnumPressionTerreEau PressionTerreEau { get; set; }

        public bool PressionsLimitesSols { get; set; }

        /// <summary>
        /// Transfers every property by plain assignment; no member is duplicated through its own
        /// Copy.
        /// </summary>
        public SectionalResultsSnapParameters Copy()
        {
            return new SectionalResultsSnapParameters
            {
                X = this.X,
                Y = this.Y,
                WallStrutResultsType = this.WallStrutResultsType,
                CurrentAction = this.CurrentAction,
                CurrentScreen = this.CurrentScreen,
                Moment = this.Moment,
                Effort = this.Effort,
                PressionTerreEau = this.PressionTerreEau,
                PressionsLimitesSols = this.PressionsLimitesSols
            };
        }
    }
}
