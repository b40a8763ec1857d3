using System;
using QuaviFen.ConvertibleData;
using QuaviFen.Actions.Enums;
using System.Xml.Serialization;
using QuaviFen.Localization;
using QuaviFen.Helpers;
using QuaviFen.DonneesInitiales;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Classe représentant les coordonnées d'un point dans l'écran
    /// </summary>
    public class ScreenPointCoordinates : IEventSource<ScreenPointCoordinates>
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        public ScreenPointCoordinates()
        {
            // The local wall coordinates (ξ, z) and the global coordinates (X, Y) are all
            // distances.
            AbscissePoint = AbscissePoint.GetInitializedData("ξ", EnumDataType.DistanceCote);
            LevelPoint = LevelPoint.GetInitializedData("z", EnumDataType.DistanceCote);
            GlobalX = GlobalX.GetInitializedData("X", EnumDataType.DistanceCote);
            GlobalY = GlobalY.GetInitializedData("Y", EnumDataType.DistanceCote);
            // The default is screen 1 in pair Ecran1Ecran3, and the point must lie on a screen.
            NumeroEcran = 1;
            CoupleEcran = EnumCoupleEcran.Ecran1Ecran3;
            ShouldBeOnScreen = true;
        }

        /// <summary>
        /// Couple d'écran
        /// </summary>
        public EnumCoupleEcran CoupleEcran { get; set; }

        /// <summary>
        /// Écran du point
        /// </summary>
        public int NumeroEcran { get; set; }

        /// <summary>
        /// Abscisse point
        /// </summary>
        public Data AbscissePoint { get; set; }

        /// <summary>
        /// Cote point
        /// </summary>
        public Data LevelPoint { get; set; }
        
        /// <summary>
        /// GlobalX
        /// </summary>
        public Data GlobalX { get; set; }
        
        /// <summary>
        /// GlobalY
        /// </summary>
        public Data GlobalY { get; set; }

        /// <summary>
        /// Indicates if the point should be on a screen
        /// </summary>
        public bool ShouldBeOnScreen { get; set; }

        /// <summary>
        /// Indicates if local coordinates have already been converted to global coordinates.
        /// </summary>
        [XmlIgnore]
        public bool IsLocalCoordinatesMigrated { get; private set; }

        
        /// <summary>
        /// Déclenché lorsque le point est mis à jour
        /// </summary>
        public event Action<ScreenPointCoordinates> Updated;
        /// <inheritdoc/>
        public event Action<ScreenPointCoordinates> SaveTo;
        /// <inheritdoc/>
        public event Action<ScreenPointCoordinates> ShallUnsubscribe;

        /// <inheritdoc/>
        public void OnDies(IEventSinkBase i_myObject, Type mySourceType)
        {
            // Teardown happens when the source type is unspecified or matches this type; listeners
            // are told to unsubscribe before the handlers are cleared.
            if (mySourceType == null || mySourceType == GetType())
            {
                Updated = null;
                SaveTo = null;
                ShallUnsubscribe?.Invoke(this);
                ShallUnsubscribe = null;
            }
        }

        /// <inheritdoc/>
        public void OnNeedSaveTo(IEventSinkBase i_mySinkObject)
        {
            SaveTo?.Invoke(this);
            Updated?.Invoke(this);
        }

        /// <summary>
        /// Copie les valeurs depuis un autre ScreenPointCoordinates
        /// </summary>
        /// <param name="source">ScreenPointCoordinates source depuis qui copier les données</param>
        /// <param name="project">Reference du projet contenant la 3D</param>
        public void CopyFrom(ScreenPointCoordinates source, Project project)
        {
            if (source == null) return;

            // The source is migrated to global coordinates before X and Y are copied, so a source
            // with only local data still yields a global position.
            AbscissePoint.CopyFrom(source.AbscissePoint);
            NumeroEcran = source.NumeroEcran;
            source.EnsureGlobalCoordinates(project);
            GlobalX.CopyFrom(source.GlobalX);
            GlobalY.CopyFrom(source.GlobalY);
            LevelPoint.CopyFrom(source.LevelPoint);
            CoupleEcran = source.CoupleEcran;
            // The wall number and abscissa are then recomputed from the copied global point, so
            // the local values follow the global ones.
            UpdateLocalWallFromGlobalProperties(project);
        }

        /// <summary>
        /// Ensures legacy local wall coordinates are represented by global coordinates.
        /// </summary>
        /// <param name="project">Project containing the 3D structure.</param>
        public void EnsureGlobalCoordinates(Project project)
        {
            // Existing global X and Y count as already migrated; the flag is not serialized, so it
            // is recomputed after each load.
            if (IsLocalCoordinatesMigrated || !GlobalX.IsNullOrVoid() && !GlobalY.IsNullOrVoid())
            {
                IsLocalCoordinatesMigrated = true;
                return;
            }

            // Without an abscissa there is nothing to convert, and the point stays unmigrated.
            if (!AbscissePoint.IsNullOrVoid())
            {
                ConvertLocalToGlobalCoordinates(project);
                IsLocalCoordinatesMigrated = true;
            }
        }

        private void ConvertLocalToGlobalCoordinates(Project project)
        {
            // Without a 3D structure the conversion is skipped, yet the caller still marks the
            // point as migrated.
            if (project?.Structure3D == null)
            {
                return;
            }

            (Data globalX, Data globalY) = Structure3DHelper.ConvertLocalToGlobalCoordinates(project.Structure3D, NumeroEcran, AbscissePoint);
            GlobalX = globalX;
            GlobalY = globalY;
        }

        private void UpdateLocalWallFromGlobalProperties(Project project)
        {
            // Both global values are required; local values are left untouched otherwise.
            if (GlobalX.IsNullOrVoid() || GlobalY.IsNullOrVoid()) return;
            Structure3D structure = project?.Structure3D;
            if (structure == null) return;

            // The nearest wall within the geometry precision supplies the screen number and the
            // abscissa.
            Data abscissePoint = AbscissePoint;
            (int screenNumber, double abscisse) = Structure3DHelper.FindNearestWallAndAbscisse(
                structure,
                GlobalX.Value,
                GlobalY.Value,
                project.ProjectOptions.PrecisionGeometrie.Value);
            NumeroEcran = screenNumber;
            abscissePoint.Value = abscisse;
        }

        /// <summary>
        /// Vérifie l'intégrité
        /// </summary>
        /// <param name="errorMessages">Les messages d'erreur à remplir</param>
        /// <param name="parentPhase">La phase à laquelle appartient cette action</param>
        /// <param name="customErrorMessage">message d'erreur personnalisé si on donne une chaîne non nulle</param>

        internal void CheckIntegrity(ErrorMessages errorMessages, Phase parentPhase, string customErrorMessage = "")
        {
            // Legacy points are migrated before validation, so the global checks below see
            // converted values.
            if (!IsLocalCoordinatesMigrated)
            {
                EnsureGlobalCoordinates(parentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
            }

            Data cote = LevelPoint.CheckDataFormat(errorMessages);
            if (!cote.IsNullOrVoid())
            {
                LevelPoint.CopyFrom(cote);

                // A level outside the screen is reported both to the caller's list and on the
                // level field itself.
                if (!ProjectHelper.IsCoteOnEcran(cote, parentPhase, true, true))
                {
                    string errorMessage = string.IsNullOrEmpty(customErrorMessage) ?
                        Project.Localizer["CommonErrors.ZHorsEcran", LocalizedGroup.Erreurs] : customErrorMessage;
                    errorMessages.Add(errorMessage);
                    LevelPoint.ErrorMessages.Add(errorMessage);
                }
            }

            Data globalX = GlobalX.CheckDataFormat(errorMessages);
            if (!globalX.IsNullOrVoid())
            {
                GlobalX.CopyFrom(globalX);
            }

            Data globalY = GlobalY.CheckDataFormat(errorMessages);
            if (!globalY.IsNullOrVoid())
            {
                GlobalY.CopyFrom(globalY);
            }

            // The wall and abscissa are refreshed from the validated global X and Y.
            UpdateLocalWallFromGlobalProperties(parentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);

            // A screen number of -1 means no wall was found near the point; the error is shown on
            // both X and Y.
            if (ShouldBeOnScreen && NumeroEcran == -1)
            {
                string errorMessage = Project.Localizer["CommonErrors.ShouldBeOnScreen", LocalizedGroup.Erreurs];
                GlobalX.ErrorMessages.Add(errorMessage);
                GlobalY.ErrorMessages.Add(errorMessage);
                errorMessages.Add(errorMessage);
            }
        }

        /// <summary>
        /// Permet de comparer les X/Y/Z de ce point à un autre
        /// </summary>
        /// <param name="anotherPoint">L'autre point SPC à comparer</param>
        /// <param name="project">Project used to load the global tolerance option</param>
        /// <returns>True if the 2 SPC are the same</returns>
        internal bool AreSameCoordinates(ScreenPointCoordinates anotherPoint, Project project)
        {
            // X, Y and level all use the same geometry precision; for example, with 0.01, 1.000
            // and 1.009 match.
            double tolerance = project.ProjectOptions.PrecisionGeometrie.Value;

            return TooNear(anotherPoint.GlobalX.Value, GlobalX.Value, tolerance)
                && TooNear(anotherPoint.GlobalY.Value, GlobalY.Value, tolerance)
                && TooNear(anotherPoint.LevelPoint.Value, LevelPoint.Value, tolerance);
        }

        /// <summary>
        /// Determines whether two values are equal within the specified tolerance.
        /// </summary>
        /// <returns>A value indicating whether the specified values are equal within the tolerance.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private bool TooNear(double v1, double v2, double tolerance) => Math.Abs(v1 - v2) <= tolerance;

        /// <summary>
        /// Vérifie si le point est le même sur 2 dimensions que le point donné
        /// </summary>
        /// <param name="nodeStructure">Le point à comparer</param>
        /// <param name="tolerance">La tolérance de comparaison</param>
        /// <returns>True si c'est les même</returns>
        internal bool AreSameCoordinates2D(NodeStructure nodeStructure, double tolerance)
        {
            // Only plan position is compared; the level is ignored.
            return TooNear(nodeStructure.X.Value, GlobalX.Value, tolerance) && TooNear(nodeStructure.Y.Value, GlobalY.Value, tolerance);
        }
    }
}
