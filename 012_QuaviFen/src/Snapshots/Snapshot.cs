/*
 * Snapshot records one printable view of a phase's results: an id, a type, the phase, and
 * parameter objects for the view. The phase is kept both by Guid and by reference. SnapshotFactory
 * builds snapshots: CreateBaseSnapshot picks the next id from the project's PrintSnapshots and
 * attaches the phase, then each Create method sets TypeSnapshot and fills only the matching
 * parameter object. ToString builds a one-line localized description that branches on TypeSnapshot
 * and dereferences Phase. Copy duplicates the parameter objects but keeps the Id and the Phase
 * reference.
 */
using QuaviFen.Actions;
using QuaviFen.Actions.Enums;
using QuaviFen.Resultats;
using QuaviFen.Resultats.LigneResultatsELS;
using QuaviFen.Resultats.Services;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace QuaviFen.Snapshots
{
    public class Snapshot
    {
        /// <summary>
        /// Set by CreateBaseSnapshot to one more than the highest Id already in the project's
        /// PrintSnapshots.
        /// </summary>
        public int Id { get; set; }

        public EnumSnapshotType TypeSnapshot { get; set; }

        /// <summary>
        /// Serialized counterpart of Phase, taken from phase.Identifiant.
        /// </summary>
        public Guid PhaseId { get; set; }

        public IsoValuesSnapParameters IsoValuesSnapParameters { get; set; }

        public PlanViewSnapParameters PlanViewSnapParameters { get; set; }

        public SectionalResultsSnapParameters SectionalResultsSnapParameters { get; set; }

        /// <summary>
        /// Excluded from XML, so a snapshot read back from XML has only PhaseId, and Phase must be
        /// set again before ToString, which dereferences it.
        /// </summary>
        [XmlIgnore]
        public Phase Phase { get; set; }

        /// <summary>
        /// Produces text such as "    3 - &lt;type&gt; - &lt;phase tab name&gt; - &lt;phase
        /// name&gt; : " followed by the part that depends on the type.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("    ");
            sb.Append(Id);
            sb.Append(" - ");
            sb.Append(TypeSnapshot.LocalizedString());
            sb.Append(" - ");
            sb.Append(Phase.NomPhasePourOnglet);
            sb.Append(" - ");
            sb.Append(Phase.NomPhase);
            sb.Append(" : ");

            // Each branch reads only the parameter object for its own type, so that object must be
            // non-null when TypeSnapshot selects it.
            switch (TypeSnapshot)
            {
                case EnumSnapshotType.IsoValue:
                    // When the localizer returns null, the hard-coded literal is used instead; the
                    // other labels below follow the same pattern.
                    sb.Append(Project.Localizer["SnapshotForm.Control.Resultats", Localization.LocalizedGroup.Controls] ?? "Résultats");
                    sb.Append(" : ");
                    // A null action means a screen result, so the screen label and ScreenNumber
                    // are printed; otherwise the action name and its NumeroAction are printed.
                    if (IsoValuesSnapParameters.CurrentAction == null)
                    {
                        sb.Append($"{EnumScreenAction.Screen.LocalizedString()} {IsoValuesSnapParameters.ScreenNumber}");
                    }
                    else
                    {
                        sb.Append(IsoValuesSnapParameters.CurrentAction.GetLocalizedActionName());
                        sb.Append(" ");
                        sb.Append(IsoValuesSnapParameters.CurrentAction.NumeroAction);
                    }
                    sb.Append(" - ");
                    sb.Append(Project.Localizer["SnapshotForm.Control.Grandeur", Localization.LocalizedGroup.Controls] ?? "Grandeur");
                    sb.Append(" : ");
                    // The unit label comes from the project, reached through the phase's Phasage
                    // and DonneesProjet parents.
                    sb.Append(IsoValuesSnapParameters.ResultType.GetLocalizedStringWithUnit(Phase.ParentPhasage.ParentDonneesProjet.ParentProject));
                    break;
                case EnumSnapshotType.PlanView:
                    sb.Append(Project.Localizer["SnapshotForm.Control.Coordonnee", Localization.LocalizedGroup.Controls] ?? "Coordonnée");
                    sb.Append(" : ");
                    // Z was built by the factory as DistanceCote data, so it prints with its own
                    // unit.
                    sb.Append(PlanViewSnapParameters.Z.DisplayValueAndUnit);
                    // The action part is optional here and is omitted entirely when LierneAction
                    // is null.
                    if (PlanViewSnapParameters.LierneAction != null)
                    {
                        sb.Append(" - ");
                        sb.Append(Project.Localizer["SnapshotForm.Control.Action", Localization.LocalizedGroup.Controls] ?? "Action");
                        sb.Append(" : ");
                        sb.Append(PlanViewSnapParameters.LierneAction.GetLocalizedActionName());
                        sb.Append(" ");
                        sb.Append(PlanViewSnapParameters.LierneAction.NumeroAction);
                    }
                    sb.Append(" - ");
                    sb.Append(Project.Localizer["SnapshotForm.Control.FacteurEchelle", Localization.LocalizedGroup.Controls] ?? "Facteur d'échelle");
                    sb.Append(" : ");
                    sb.Append(PlanViewSnapParameters.FacteurEchelle.DisplayValueAndUnit);
                    sb.Append(" - ");
                    sb.Append(Project.Localizer["SnapshotForm.Control.Grandeur", Localization.LocalizedGroup.Controls] ?? "Grandeur");
                    sb.Append(" : ");
                    sb.Append(PlanViewSnapParameters.TypeGrandeur.GetLocalizedStringWithUnit(Phase.ParentPhasage.ParentDonneesProjet.ParentProject));
                    break;
                case EnumSnapshotType.SectionalResults:
                    sb.Append(Project.Localizer["SnapshotForm.Control.Coordonnee", Localization.LocalizedGroup.Controls] ?? "Coordonnée");
                    sb.Append(" : ");
                    // X and Y are printed with double.ToString, so the current culture decides the
                    // format.
                    sb.Append(SectionalResultsSnapParameters.X.ToString());
                    sb.Append(" - ");
                    sb.Append(SectionalResultsSnapParameters.Y.ToString());
                    sb.Append(" - ");
                    sb.Append(Project.Localizer["SnapshotForm.Control.Resultats", Localization.LocalizedGroup.Controls] ?? "Résultats");
                    sb.Append(" : ");
                    sb.Append(SectionalResultsSnapParameters.WallStrutResultsType.LocalizedString());
                    sb.Append(" - ");
                    sb.Append(Project.Localizer["SnapshotForm.Control.Grandeur", Localization.LocalizedGroup.Controls] ?? "Grandeur");
                    sb.Append(" : ");
                    // Unlike the IsoValue branch, an action prints only its localized name,
                    // without NumeroAction.
                    if (SectionalResultsSnapParameters.CurrentAction != null)
                    {
                        sb.Append(SectionalResultsSnapParameters.CurrentAction.GetLocalizedActionName());
                    }
                    else
                    {
                        sb.Append($"{EnumScreenAction.Screen.LocalizedString()} {SectionalResultsSnapParameters.CurrentScreen}");
                    }
                    break;
                // View3D adds nothing, so the text ends with " : ".
                case EnumSnapshotType.View3D:
                    break;
            }

            return sb.ToString();
        }

        /// <summary>
        /// The copy keeps the same Id and the same Phase instance. Null parameter objects stay null
        /// through the ?. calls.
        /// </summary>
        public Snapshot Copy()
        {
            return new Snapshot
            {
                Id = Id,
                PhaseId = PhaseId,
                Phase = Phase,
                TypeSnapshot = TypeSnapshot,
                IsoValuesSnapParameters = IsoValuesSnapParameters?.Copy(),
                PlanViewSnapParameters = PlanViewSnapParameters?.Copy(),
                SectionalResultsSnapParameters = SectionalResultsSnapParameters?.Copy()
            };
        }
    }

    /// <summary>
    /// Each Create method starts from CreateBaseSnapshot, so the id and phase are always set before
    /// the type-specific parameters.
    /// </summary>
    public static class SnapshotFactory
    {
        /// <summary>
        /// Ids {1, 4, 2} give 5, and an empty list gives 1. The new snapshot is not added to
        /// PrintSnapshots here, so two calls made before adding return the same id.
        /// </summary>
        private static Snapshot CreateBaseSnapshot(Phase phase)
        {
            var snapshot = new Snapshot();

            // Calcul de l'id max
            var id = 1;
            var project = phase.ParentPhasage.ParentDonneesProjet.ParentProject;
            // Needed because LINQ Max throws on an empty sequence.
            if (project.PrintSnapshots.Count > 0)
                id = project.PrintSnapshots.Max(i => i.Id) + 1;

            snapshot.Id = id;
            snapshot.PhaseId = phase.Identifiant;
            snapshot.Phase = phase;
            return snapshot;
        }

        /// <summary>
        /// enumNumeroEcran is stored as ScreenNumber. A null action makes ToString treat the
        /// snapshot as a screen result.
        /// </summary>
        public static Snapshot CreateIsoValuesSnapshot(Phase phase,
            int enumNumeroEcran,
            KReaAction action,
            EnumTypeResultIso enumTypeResultIso)
        {
            var snapshot = CreateBaseSnapshot(phase);
            snapshot.TypeSnapshot = EnumSnapshotType.IsoValue;
            snapshot.IsoValuesSnapParameters = new IsoValuesSnapParameters();

            snapshot.IsoValuesSnapParameters.ScreenNumber = enumNumeroEcran;
            snapshot.IsoValuesSnapParameters.CurrentAction = action;
            snapshot.IsoValuesSnapParameters.ResultType = enumTypeResultIso;
            return snapshot;
        }

        public static Snapshot CreatePlanViewSnapshot(Phase phase,
            double niveau,
            EnumSubResults3D typeGrandeur,
            ConvertibleData.Data facteurEchelle,
            KReaAction action)
        {
            var snapshot = CreateBaseSnapshot(phase);
            snapshot.TypeSnapshot = EnumSnapshotType.PlanView;
            snapshot.PlanViewSnapParameters = new PlanViewSnapParameters();

            snapshot.PlanViewSnapParameters.TypeGrandeur = typeGrandeur;
            snapshot.PlanViewSnapParameters.FacteurEchelle = facteurEchelle;
            // The level is wrapped as DistanceCote data named "z" so that ToString can print it
            // with its unit.
            snapshot.PlanViewSnapParameters.Z = ConvertibleData.DataHelper.GetInitializedData(null, "z", niveau, ConvertibleData.EnumDataType.DistanceCote, false);
            snapshot.PlanViewSnapParameters.LierneAction = action;
            return snapshot;
        }

        /// <summary>
        /// Only X and Y are taken from coordinates. The action and screen number are both stored,
        /// and ToString prints the screen only when the action is null.
        /// </summary>
        public static Snapshot CreateSectionalResultsSnapshot(Phase phase,
            CoordinatesKey coordinates,
            EnumWallStrutResultsType enumWallStrutResultsType,
            KReaAction action, int ecran,
            EnumMomentEffortDeVoute enumMomentEffortDeVoute,
            EnumEffortTranchantEffortNormal effortNormal,
            EnumPressionTerreEau pression,
            bool pressionLimite)
        {
            var snapshot = CreateBaseSnapshot(phase);
            snapshot.TypeSnapshot = EnumSnapshotType.SectionalResults;
            snapshot.SectionalResultsSnapParameters = new SectionalResultsSnapParameters();

            snapshot.SectionalResultsSnapParameters.X = coordinates.X;
            snapshot.SectionalResultsSnapParameters.Y = coordinates.Y;
            snapshot.SectionalResultsSnapParameters.WallStrutResultsType = enumWallStrutResultsType;
            snapshot.SectionalResultsSnapParameters.CurrentAction = action;
            snapshot.SectionalResultsSnapParameters.CurrentScreen = ecran;
            snapshot.SectionalResultsSnapParameters.Moment = enumMomentEffortDeVoute;
            snapshot.SectionalResultsSnapParameters.Effort = effortNormal;
            snapshot.SectionalResultsSnapParameters.PressionTerreEau = pression;
            snapshot.SectionalResultsSnapParameters.PressionsLimitesSols = pressionLimite;
            return snapshot;
        }
    }
}
