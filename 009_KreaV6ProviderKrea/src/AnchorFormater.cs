/*
 * Picks a display formatter for an anchorage action type and turns that action's anchorage results
 * into one summary line. GetFormater maps each handled action type to one of four
 * IAnchorResultFormater classes. Each class builds its line from the localized action label, the
 * action number, and one or two localized quantity labels with their values and units. Its two
 * flags tell the synthesis whether to show the force, the moment, or both.
 */
using System;
using QuaviFen;
using QuaviFen.Actions;
using QuaviFen.Localization;
using QuaviFen.Resultats;

namespace KreaV6Provider.Krea;

public static class AnchorFormater {
    /// <summary>
    /// A new action type must be added as a case here. Any value not listed falls to the default
    /// and throws ArgumentOutOfRangeException. For example, MomentResisting returns a
    /// MomentAnchorFormater, while AnchoredBlockVerification returns the combined force-and-moment
    /// formatter.
    /// </summary>
    public static IAnchorResultFormater GetFormater(EnumActions actionType) {
        switch (actionType) {
                case EnumActions.PreconstraintWoodConcreteComposite:
                case EnumActions.SupplementaryStressConcreteEmbedded:
                case EnumActions.VerificationConcreteUnderStresses:
                // These three action types share the axial-force presentation.
                return new ForceAnchorFormater();
            case EnumActions.MomentResisting:
                return new MomentAnchorFormater();
            case EnumActions.OrthoradialAnchorVerification:
                return new OrthoradialAnchorFormater();
            case EnumActions.AnchoredBlockVerification:
            case EnumActions.OrthoradialAnchorVerificationWithBlockage:
                return new ForceAndMomentAnchorFormater();
            default:
                throw new ArgumentOutOfRangeException(nameof(actionType), actionType, null);
        }
    }

    public class OrthoradialAnchorFormater: IAnchorResultFormater {
        public string GetDisplayString(KReaAction action, ResultatsEffortsAncrage results) {
            // The label key is "EnumComboActionsAncragesEcran." joined to the string form of
            // TypeAction, so each action type needs a matching localizer entry. The pattern ends
            // with a space.
            const string pattern = "{0} n°{1} | {2} {3} ";
            return string.Format(pattern, 
                Project.Localizer["EnumComboActionsAncragesEcran." + action.TypeAction, LocalizedGroup.None],
                action.NumeroAction,
                Project.Localizer["KreaPrintResultsTab.EffortOrthoradial", LocalizedGroup.PrintResults],
                results.Effort.DisplayValueAndUnit);
        }

        /// <summary>
        /// The flags match the quantity the line shows: force only.
        /// </summary>
        public bool ShowMomentOnSynthesis => false;
        public bool ShowForceOnSynthesis => true;
    }

    public class MomentAnchorFormater : IAnchorResultFormater {
        public string GetDisplayString(KReaAction action, ResultatsEffortsAncrage results) {
            const string pattern = "{0} n°{1} | {2} {3} ";
            return string.Format(pattern, 
                Project.Localizer["EnumComboActionsAncragesEcran." + action.TypeAction, LocalizedGroup.None],
                action.NumeroAction,
                Project.Localizer["KreaPrintResultsTab.MomentRappel", LocalizedGroup.PrintResults],
                results.Moment.DisplayValueAndUnit);
        }

        public bool ShowMomentOnSynthesis => true;
        public bool ShowForceOnSynthesis => false;
    }

    public class ForceAnchorFormater : IAnchorResultFormater {
        public string GetDisplayString(KReaAction action, ResultatsEffortsAncrage results) {
            // This reads the same Effort value as the orthoradial formatter, but it is labelled as
            // axial force.
            const string pattern = "{0} n°{1} | {2} {3} ";
            return string.Format(pattern,
                Project.Localizer["EnumComboActionsAncragesEcran." + action.TypeAction, LocalizedGroup.None],
                action.NumeroAction,
                Project.Localizer["KreaPrintResultsTab.EffortAxial", LocalizedGroup.PrintResults],
                results.Effort.DisplayValueAndUnit);
        }

        public bool ShowMomentOnSynthesis => false;
        public bool ShowForceOnSynthesis => true;
    }

    public class ForceAndMomentAnchorFormater : IAnchorResultFormater {
        public string GetDisplayString(KReaAction action, ResultatsEffortsAncrage results) {
            // This pattern has six slots, with force and moment separated by " - ". Unlike the
            // single-value patterns, it has no trailing space.
            const string pattern = "{0} n°{1} | {2} {3} - {4} {5}";
            return string.Format(pattern,
                Project.Localizer["EnumComboActionsAncragesEcran." + action.TypeAction, LocalizedGroup.None],
                action.NumeroAction,
                Project.Localizer["KreaPrintResultsTab.EffortAxial", LocalizedGroup.PrintResults],
                results.Effort.DisplayValueAndUnit,
                Project.Localizer["KreaPrintResultsTab.MomentRappel", LocalizedGroup.PrintResults],
                results.Moment.DisplayValueAndUnit);
        }

        /// <summary>
        /// Both quantities appear in the line, so both are shown on the synthesis.
        /// </summary>
        public bool ShowMomentOnSynthesis => true;
        public bool ShowForceOnSynthesis => true;
    }
}
