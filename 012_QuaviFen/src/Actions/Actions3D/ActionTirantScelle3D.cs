/*
 * Represents a sealed anchor tie attached to one node of a wall screen in 3D, built on the shared
 * tie action. It adds the node, an inclination β in the vertical plane and a 3D assistant, and
 * maps the base application level onto the node's level. CheckIntegrity validates an activation by
 * requiring a chosen screen, a well-formed β, a valid node and no other active sealed tie at the
 * same coordinates; deactivations and modifications take the node from their target.
 * GetStringToPrint writes the phase summary with localized labels and symbol fallbacks.
 * GetInitialAction creates a zero-stiffness fake activation copy, and HasCurrentDoubleActivation
 * is fixed to true.
 */
using QuaviFen.Assistants;
using QuaviFen.ConvertibleData;
using QuaviFen.Localization;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Classe représentant l'action ancrage du tirant scellé 3D après transformation
    /// </summary>
    public class ActionTirantScelle3D : ActionTirant, ITirantAncrage3D, ISingleCoordinateAction
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        public ActionTirantScelle3D() : base() => TypeAction = EnumActions.ActionTirantScelle3D;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="parentPhase"></param>
        public ActionTirantScelle3D(Phase parentPhase) : base(parentPhase) => TypeAction = EnumActions.ActionTirantScelle3D;

        /// <summary>
        /// Point d'ancrage du tirant
        /// </summary>
        public ScreenPointCoordinates Noeud { get; set; } = new ScreenPointCoordinates();
        /// <summary>
        /// Inclinaison du tirant dans le plan vertical
        /// </summary>
        public Data InclinaisonTirantPlanVertical { get; set; }
        /// <summary>
        /// Donnée public du niveau de l'application
        /// </summary>
        public override Data NiveauApplication { get => Noeud.LevelPoint; set => Noeud.LevelPoint = value; }
        /// <summary>
        /// Affichage personnalisé du côté du tirant 
        /// </summary>
        [XmlIgnore]
        public string CoteApplicationDisplay => Project.Localizer[$"EnumCoteParoi3D.{(CoteApplication == EnumCoteParoi.Droite ? "Exterieur" : "Interieur")}", LocalizedGroup.Enumerations];
        /// <summary>
        /// Montage en deux fois?
        /// </summary>
        public override bool HasCurrentDoubleActivation => true;
        /// <summary>
        /// Assistant Tirant3d associé à l'action
        /// </summary>
        public AssistantTirant3d AssistantTirant3d { get; set; }

        /// <summary>
        /// Obtenir la liste des caractéristiques d'une action pour affichage
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            var localizer = Project.Localizer;

            List<string> list = [];
            // Whether the useful and sealed lengths appear depends on the project-wide ELU
            // verification option.
            bool typeVerification = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU;
            switch (this.TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    // The header combines the activation key, the side of the wall and the action
                    // number; coordinate lines are indented one level deeper than the mechanical
                    // values.
                    list.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Activer", LocalizedGroup.Controls]} {localizer[$"KreaPrintSynthPhas.Action.{this.CoteApplication}", LocalizedGroup.Controls]} n°{this.NumeroAction}");
                    // Each label falls back to its plain symbol when the localizer returns null.
                    list.Add("\t\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud.LevelPoint", LocalizedGroup.Controls] ?? "z") + " = " + Noeud.LevelPoint.DisplayValueAndUnit);
                    list.Add("\t\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud.GlobalX", LocalizedGroup.Controls] ?? "X") + " = " + Noeud.GlobalX.DisplayValueAndUnit);
                    list.Add("\t\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud.GlobalY", LocalizedGroup.Controls] ?? "Y") + " = " + Noeud.GlobalY.DisplayValueAndUnit);
                    list.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Raideur", LocalizedGroup.Controls] ?? "K") + " = " + Raideur.DisplayValueAndUnit);
                    // An activation always prints the prestress, while a modification prints it
                    // only when ChangePrecontrainte is set.
                    list.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Precontrainte", LocalizedGroup.Controls] ?? "P") + " = " + Precontrainte.DisplayValueAndUnit);
                    list.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Angle", LocalizedGroup.Controls] ?? "α") + " = " + Angle.DisplayValueAndUnit);
                    list.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.InclinaisonTirantPlanVertical", LocalizedGroup.Controls] ?? "β") + " = " + InclinaisonTirantPlanVertical.DisplayValueAndUnit);
                    if (typeVerification)
                    {
                        list.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.LongueurUtile", LocalizedGroup.Controls] ?? "Lu") + " = " + LongueurUtile.DisplayValueAndUnit);
                        list.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.LongueurScellement", LocalizedGroup.Controls] ?? "Ls") + " = " + LongueurScellement.DisplayValueAndUnit);
                    }
                    // The maximum force is shown only with the elasto-plastic option, for both
                    // activation and modification.
                    if (OptionElastoplastique) list.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.EffortMaximal", LocalizedGroup.Controls] ?? "Fmax") + " = " + EffortMaximal.DisplayValueAndUnit);
                    break;
                case EnumActiverDesactiver.Desactiver:
                    list.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Desactiver", LocalizedGroup.Controls]} n°{this.NumeroAction}");
                    break;
                // A modification lists no coordinates, because CheckIntegrity copies its node from
                // the target.
                case EnumActiverDesactiver.Modifier:
                    list.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Modifier", LocalizedGroup.Controls]} {localizer[$"KreaPrintSynthPhas.Action.{this.CoteApplication}", LocalizedGroup.Controls]} n°{this.NumeroAction}");
                    list.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Raideur", LocalizedGroup.Controls] ?? "K") + " = " + Raideur.DisplayValueAndUnit);
                    if (ChangePrecontrainte) list.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Precontrainte", LocalizedGroup.Controls] ?? "P") + " = " + Precontrainte.DisplayValueAndUnit);
                    if (OptionElastoplastique) list.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.EffortMaximal", LocalizedGroup.Controls] ?? "Fmax") + " = " + EffortMaximal.DisplayValueAndUnit);
                    break;
                default:
                    break;
            }
            return list;
        }

        /// <summary>
        /// Initialisation des données
        /// </summary>
        protected override void InitDataMembers()
        {
            // Overrides the base initialisation to add β; Raideur is the only member passed the
            // extra true argument.
            Raideur = DataHelper.GetInitializedData(Raideur, "K", EnumDataType.Effort, true);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort);
            Angle = DataHelper.GetInitializedData(Angle, "α", EnumDataType.Angle);
            LongueurUtile = DataHelper.GetInitializedData(LongueurUtile, "Lu", EnumDataType.DistanceCote);
            LongueurScellement = DataHelper.GetInitializedData(LongueurScellement, "Ls", EnumDataType.DistanceCote);
            EffortMinimal = DataHelper.GetInitializedData(EffortMinimal, "Fmin", EnumDataType.Effort);
            EffortMaximal = DataHelper.GetInitializedData(EffortMaximal, "Fmax", EnumDataType.Effort);
            InclinaisonTirantPlanVertical = DataHelper.GetInitializedData(InclinaisonTirantPlanVertical, "β", EnumDataType.Angle);
        }

        /// <summary>
        /// Vérification de l'intégrité de l'action
        /// Valeurs par défaut modification si identique à la valeur précédente
        /// </summary>
        /// <returns></returns>
        public override bool CheckIntegrity()
        {
            // The base checks run for every activation type; the node and β rules below apply to
            // activations only.
            base.CheckIntegrity();

            if (TypeActivation == EnumActiverDesactiver.Activer)
            {
                // A screen number of -1 marks a node with no screen selected.
                if (Noeud.NumeroEcran == -1)
                    AddError(null, "CommonErrors.EcranNonSelectionne");

                // β is normalised only when usable; an invalid β keeps its input, and the format
                // error is recorded.
                Data dataInclinaisonPlanVertical = DataHelper.CheckDataFormat(InclinaisonTirantPlanVertical, ErrorMessages);

                if (!DataHelper.IsNullOrVoid(dataInclinaisonPlanVertical))
                    InclinaisonTirantPlanVertical.CopyFrom(dataInclinaisonPlanVertical);

                Noeud.CheckIntegrity(ErrorMessages, ParentPhase, "");
                // Lists the other sealed 3D ties active at this phase, as returned by the helper
                // with this action passed in.
                List<ActionTirantScelle3D> tirantScelles3D = [.. ActionHelper.GetActionsActivesAtPhase(EnumActions.ActionTirantScelle3D, ParentPhase, true, this).Cast<ActionTirantScelle3D>()];
                if (tirantScelles3D != null && tirantScelles3D.Count > 0)
                {
                    int index = 0;
                    bool check = true;
                    // A linear scan that stops at the first tie sharing this node's coordinates:
                    // with three active ties where the second matches, check turns false on the
                    // second comparison and the third is never examined.
                    while (check && index < tirantScelles3D.Count)
                    {
                        ScreenPointCoordinates tScelle = tirantScelles3D[index].Noeud;
                        check = !Noeud.AreSameCoordinates(tScelle, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
                        index++;
                    }
                    if (!check)
                        AddError(null, "CommonErrors.AncrageDuplication");
                }
            }
            else
            {
                // For deactivation and modification, the node is always copied from the target and
                // resolved against the target's own project.
                if (ActionCible is ActionTirantScelle3D tirantAction)
                    Noeud.CopyFrom(tirantAction.Noeud, tirantAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
            }

            // True only when no error has been recorded.
            return !HasError;
        }

        /// <summary>
        /// Méthode de production de l'action initiale pour la solution
        /// </summary>
        public override KReaAction GetInitialAction()
        {
            // The copy keeps the identifier, node, side, work mode, options and all values except
            // stiffness, which is zeroed, and it is flagged as a fake activation; its activation
            // type is whatever the parameterless constructor leaves.
            ActionTirantScelle3D actionTirant3DScelle = new();
            actionTirant3DScelle.InitDataMembers();
            actionTirant3DScelle.ParentPhase = ParentPhase;
            actionTirant3DScelle.Identifiant = Identifiant;
            actionTirant3DScelle.Noeud.CopyFrom(Noeud, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
            actionTirant3DScelle.CoteApplication = CoteApplication;
            actionTirant3DScelle.ModeTravail = ModeTravail;
            actionTirant3DScelle.OptionElastoplastique = OptionElastoplastique;
            actionTirant3DScelle.ChangePrecontrainte = ChangePrecontrainte;
            actionTirant3DScelle.InclinaisonTirantPlanVertical.CopyFrom(InclinaisonTirantPlanVertical);
            actionTirant3DScelle.Precontrainte.CopyFrom(Precontrainte);
            actionTirant3DScelle.Angle.CopyFrom(Angle);
            actionTirant3DScelle.LongueurUtile.CopyFrom(LongueurUtile);
            actionTirant3DScelle.LongueurScellement.CopyFrom(LongueurScellement);
            actionTirant3DScelle.EffortMinimal.CopyFrom(EffortMinimal);
            actionTirant3DScelle.EffortMaximal.CopyFrom(EffortMaximal);
            actionTirant3DScelle.Raideur.Value = 0;
            actionTirant3DScelle.IsFakeActivation = true;
            return actionTirant3DScelle;
        }
    }
}
