/*
 * Builds display labels for two result enums, EnumSubResults3D and EnumTypeResultIso, by joining a
 * localized name with a unit label in square brackets. Each public GetLocalizedStringWithUnit
 * first asks its private GetUnitLabelForType overload for the unit, then builds the string. The
 * unit overloads map members to a data type (PetiteDistance, Effort or Moment) and a boolean flag,
 * and pass both to project.GetUnitLabel. Members they do not map get an empty label.
 * Snapshot.ToString uses these labels to describe IsoValue and PlanView snapshots.
 */
namespace QuaviFen.Snapshots
{
    public static class ResultEnumExtensions
    {
        /// <summary>
        /// Returns localized description including unit, e.g. "Deplacement normal Un [mm]"
        /// </summary>
        public static string GetLocalizedStringWithUnit(this EnumSubResults3D type, Project parentProject)
        {
            // The unit is resolved before the switch so that every branch, including the fallback
            // after it, uses the same label.
            string unitLabel = GetUnitLabelForType(type, parentProject);

            // Seven members (Un, dUn, NX, VY, VZ, MY, MZ) get a dedicated localization key from
            // the Enumerations group, and each always has a non-empty unit mapping. Any other
            // member leaves the switch and reaches the fallback. The fallback drops the brackets
            // when the unit is empty, so a member that hits the default case gives only its
            // LocalizedString().
            switch (type)
            {
                case EnumSubResults3D.Un:
                    return $"{Project.Localizer["EnumResults3D.DeplacementNormalUn", Localization.LocalizedGroup.Enumerations]} [{unitLabel}]";
                case EnumSubResults3D.dUn:
                    return $"{Project.Localizer["EnumResults3D.DeplacementNormaldUn", Localization.LocalizedGroup.Enumerations]} [{unitLabel}]";
                case EnumSubResults3D.NX:
                    return $"{Project.Localizer["EnumResults3D.EffortNormalN1", Localization.LocalizedGroup.Enumerations]} [{unitLabel}]";
                case EnumSubResults3D.VY:
                    return $"{Project.Localizer["EnumResults3D.EffortTranchantV2", Localization.LocalizedGroup.Enumerations]} [{unitLabel}]";
                case EnumSubResults3D.VZ:
                    return $"{Project.Localizer["EnumResults3D.EffortTranchantV3", Localization.LocalizedGroup.Enumerations]} [{unitLabel}]";
                case EnumSubResults3D.MY:
                    return $"{Project.Localizer["EnumResults3D.MomentM2", Localization.LocalizedGroup.Enumerations]} [{unitLabel}]";
                case EnumSubResults3D.MZ:
                    return $"{Project.Localizer["EnumResults3D.MomentM3", Localization.LocalizedGroup.Enumerations]} [{unitLabel}]";
            }

            // Fallback: base localized string + unit
            return string.IsNullOrEmpty(unitLabel) ? type.LocalizedString() : $"{type.LocalizedString()} [{unitLabel}]";
        }

        /// <summary>
        /// The flag passed to GetUnitLabel is true only for the doubled-letter members (NXX, NYY,
        /// NXY, MXX, MYY, MXY). Every other mapped member passes false, so those members share a
        /// data type but may get different labels.
        /// </summary>
        private static string GetUnitLabelForType(this EnumSubResults3D type, Project project)
        {
            switch (type)
            {
                // Distances
                case EnumSubResults3D.U:
                case EnumSubResults3D.dU:
                case EnumSubResults3D.Un:
                case EnumSubResults3D.dUn:
                case EnumSubResults3D.U2D:
                case EnumSubResults3D.dU2D:
                case EnumSubResults3D.UX:
                case EnumSubResults3D.dUX:
                case EnumSubResults3D.UY:
                case EnumSubResults3D.dUY:
                case EnumSubResults3D.UZ:
                case EnumSubResults3D.dUZ:
                    // All twelve displacement members, plain and d-prefixed, share the
                    // PetiteDistance label with the flag false.
                    return project.GetUnitLabel(ConvertibleData.EnumDataType.PetiteDistance, false);

                // Forces
                case EnumSubResults3D.NX:
                case EnumSubResults3D.VY:
                case EnumSubResults3D.VZ:
                    return project.GetUnitLabel(ConvertibleData.EnumDataType.Effort, false);

                case EnumSubResults3D.NXX:
                case EnumSubResults3D.NYY:
                case EnumSubResults3D.NXY:
                    // These use the same Effort data type as NX/VY/VZ but pass true, so their
                    // label can differ from the NX/VY/VZ one.
                    return project.GetUnitLabel(ConvertibleData.EnumDataType.Effort, true);

                // Moments
                case EnumSubResults3D.MX:
                case EnumSubResults3D.MY:
                case EnumSubResults3D.MZ:
                    return project.GetUnitLabel(ConvertibleData.EnumDataType.Moment, false);

                case EnumSubResults3D.MXX:
                case EnumSubResults3D.MYY:
                case EnumSubResults3D.MXY:
                    return project.GetUnitLabel(ConvertibleData.EnumDataType.Moment, true);

                // An empty string here is what lets the 3D fallback omit the brackets.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns localized string including unit, e.g. "Déplacement normal Un [mm]"
        /// </summary>
        public static string GetLocalizedStringWithUnit(this EnumTypeResultIso type, Project project)
        {
            string unitLabel = GetUnitLabelForType(type, project);

            // Unlike the EnumSubResults3D overload, this one has no empty check, so the brackets
            // are always added. A member that hits the default case gives its localized name
            // followed by "[]".
            return $"{type.LocalizedString()} [{unitLabel}]";
        }

        /// <summary>
        /// Each Screen-suffixed member maps exactly like its counterpart without the suffix. Only
        /// the displacement members pass false; Mxx/Myy pass true with Moment, and the
        /// Sx/Sy/Nxx/Nyy group passes true with Effort.
        /// </summary>
        private static string GetUnitLabelForType(this EnumTypeResultIso type, Project project)
        {
            switch (type)
            {
                // Distances
                case EnumTypeResultIso.Ux:
                case EnumTypeResultIso.Uy:
                case EnumTypeResultIso.Uz:
                case EnumTypeResultIso.Un:
                    return project.GetUnitLabel(ConvertibleData.EnumDataType.PetiteDistance, false);

                // Forces linéiques
                case EnumTypeResultIso.Myy:
                case EnumTypeResultIso.Mxx:
                case EnumTypeResultIso.MyyScreen:
                case EnumTypeResultIso.MxxScreen:
                    return project.GetUnitLabel(ConvertibleData.EnumDataType.Moment, true);

                case EnumTypeResultIso.Sy:
                case EnumTypeResultIso.Nyy:
                case EnumTypeResultIso.Nxx:
                case EnumTypeResultIso.Sx:
                case EnumTypeResultIso.SyScreen:
                case EnumTypeResultIso.NyyScreen:
                case EnumTypeResultIso.NxxScreen:
                case EnumTypeResultIso.SxScreen:
                    return project.GetUnitLabel(ConvertibleData.EnumDataType.Effort, true);

                // Members not listed here, for example any other EnumTypeResultIso value, get an
                // empty unit.
                default:
                    return string.Empty;
            }
        }
    }
}
