/*
 * Base class for actions that are activated in a phase and may later be modified or deactivated by
 * other actions of the same type. A modifying or deactivating action stores its target's
 * identifier in GuidActionDesactive. ActionCible resolves that identifier through the phasage, and
 * ActionOriginelle follows the chain back to the first activation. GetDesactivableActions decides
 * which active actions may still be targeted, and CheckIntegrity falls back to Activer when there
 * are none. Numbers and display names of modifications and deactivations are taken from their
 * target or original activation, found by scanning phases in branch order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QuaviFen.Actions.Actions3D;
using QuaviFen.CasDeCharges;
using QuaviFen.Localization;

namespace QuaviFen.Actions
{
    /// <summary>Classe abstraite d'actions rversibles et l'action "Plan".
    /// </summary>
    public abstract class ActionDesactivable : KReaAction, IDoubleActivation
    {

        #region Champs
        EnumActiverDesactiver _typeActivation;
        #endregion
        #region Propriets

        /// <summary>Donne le type d'activation de l'action (Activation, Dsactivation, Modification). </summary>
        public EnumActiverDesactiver TypeActivation {
            get { return _typeActivation; }
            // Setting Activer also clears the target identifier through the ActionCible setter.
            // Turning an action into a modification therefore needs ActionCible to be assigned
            // afterwards.
            set { 
                _typeActivation = value;
                if (_typeActivation == EnumActiverDesactiver.Activer)
                {
                    ActionCible = null;
                } }
        }

        public Guid GuidActionDesactive { get; set; } //si l'action est une dsactivation ou une modification, on stocke l'identifiant de l'action  dsactiver ou  modifier.

        /// <summary>
        /// Decides whether a later excavation or backfill on the same side makes an action
        /// ineligible in GetDesactivableActions. It returns false here and is overridden in
        /// ActionDesactivableCombinable.
        /// </summary>
        protected virtual bool IsDesactivatedByExcRemb()
        {
            return false;
        }

        /// <summary>
        /// Retourne l'action de type "activer" d'origine d'une modification.
        /// </summary>
        [XmlIgnore]

        public ActionDesactivable ActionOriginelle
        {
            get
            {
                // Follows the targets until one is an Activer action. For example, if C modifies B
                // and B modifies A, the result for C is A. The result is null for an activation
                // itself and whenever a target in the chain cannot be resolved.
                ActionDesactivable actionOriginelle = ActionCible;
                while(actionOriginelle != null && actionOriginelle.TypeActivation != EnumActiverDesactiver.Activer)
                {
                    actionOriginelle = actionOriginelle.ActionCible;
                }

                return actionOriginelle;
            }
        }

        /// <summary>
        /// Retourne l'action qui prcde, i.e la phase prcdente, l'action de type activation, si on n'y accde par l'intermdiaire de GuidActionDesactive.
        /// 
        /// </summary>
        [XmlIgnore]

        public ActionDesactivable ActionCible
        {
            get
            {
                // Resolved by a search through the phasage on every read. The result is null when
                // no identifier is stored, when there is no parent phase, or when the found action
                // is not an ActionDesactivable.
                if (GuidActionDesactive == Guid.Empty || ParentPhase == null)
                {
                    return null;
                }
                ActionDesactivable? action = ActionHelper.GetActionInPhasageByGUID(ParentPhase.ParentPhasage, GuidActionDesactive) as ActionDesactivable;
                if (action != null)
                {
                    return action;
                }
                return null;
            }
            set
            {
                // Only the identifier is stored, so the reference is looked up again on each read.
                if (value != null)
                {
                    GuidActionDesactive = value.Identifiant;
                }
                else
                {
                    GuidActionDesactive = Guid.Empty;
                }

            }
        }

        /// <summary>
        /// Retourne l'action de type "desactiver" associe  l'action actuelle, si celle-ci n'a pas t termine par une modification.
        /// </summary>
        [XmlIgnore]
        public ActionDesactivable? ActionDesactivation
        {
            get {
                // Actions that have a target return null. Otherwise every phase is scanned in
                // branch order, and the first deactivation of the same type whose stored
                // identifier equals this action's is returned. A deactivation aimed at a
                // modification of this action is not matched.
                if (GuidActionDesactive != Guid.Empty)
                {
                    return null;
                }
                foreach (Phase phase in ParentPhase.ParentPhasage.GetPhasesOrderedByBranchHierarchy())
                {
                    foreach (KReaAction oAction in ActionHelper.GetListeDesActionsDuType(phase, TypeAction))
                    {
                        if (oAction is ActionDesactivable action)
                        {
                            if (action.TypeActivation == EnumActiverDesactiver.Desactiver && action.GuidActionDesactive == Identifiant)
                            {
                                return action;
                            }
                        }
                    }
                }
                return null;
            }
        }
        #endregion
        #region Constructeurs

        /// <summary>Instancie la classe <see cref="QuaviFen.Actions.ActionDesactivable" />. </summary>
        protected ActionDesactivable()
        {
            TypeActivation = EnumActiverDesactiver.Activer;
            GuidActionDesactive = Guid.Empty;
        }
        #endregion

        #region Mthodes

        /// <summary>
        /// Effectue les contrles d'intgrit commun  tous les lments activables/dsactivables.
        /// </summary>
        /// <returns>true si na pas derreurs, false sinon</returns>
        public override bool CheckIntegrity()
        {
            // Clears ErrorMessages, so subclass checks that call this method first start from an
            // empty list.
            ErrorMessages.Clear();
            ///Si le type est Modifier ou Desactiver
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                //On vrifie que l'action en cours est bien modifiable/supprimable 
                if (GetDesactivableActions().Count == 0)
                {
                    TypeActivation = EnumActiverDesactiver.Activer;
                }
            }

            if (!CheckNameUnicity())
            {
                ErrorMessages.Add(Project.Localizer["CommonErrors.NomElementDejaUtilise", LocalizedGroup.Erreurs]);
            }
            //fin de checkintegrity
            return !HasError;
        }

        /// <summary>
        /// Retourne la liste des actions modifiables/supprimables  partir de l'action passe en paramtre
        /// </summary>
        /// <returns>Liste des ActionDesactivables</returns>
        public List<ActionDesactivable> GetDesactivableActions()
        {
            // Candidates start from the active actions of the same type at this phase. Each rule
            // below can then remove a candidate.
            List<KReaAction> actions = ActionHelper.GetActionsActivesAtPhase(TypeAction, ParentPhase, true, this);
            List<ActionDesactivable> retour = new();
            List<Phase> lstPhases = ParentPhase.GetAllParentPhases(true);
            HashSet<Guid> usedActionGuids = new();
            // Collects, for the other modifications and deactivations in this phase, both their
            // direct target and its original activation. This stops two actions in one phase from
            // targeting the same action chain.
            foreach (KReaAction scanAction in ParentPhase.Actions)
            {
                ActionDesactivable? scanActionDesactivable = scanAction as ActionDesactivable;
                if (scanActionDesactivable != null
                    && scanActionDesactivable.Identifiant != Identifiant
                    && scanActionDesactivable.TypeAction == TypeAction
                    && scanActionDesactivable.TypeActivation != EnumActiverDesactiver.Activer
                    && scanActionDesactivable.ActionCible != null)
                {
                    ActionDesactivable actionCibleTmp = scanActionDesactivable.ActionOriginelle ?? scanActionDesactivable.ActionCible;
                    usedActionGuids.Add(actionCibleTmp.Identifiant);
                    usedActionGuids.Add(scanActionDesactivable.ActionCible.Identifiant);
                }
            }
            foreach (KReaAction action in actions)
            {
                ActionDesactivable? actionTieback = action as ActionDesactivable;
                bool isActionManageable = actionTieback != null;

                // Le ou les niveaux supplmentaires (par rapport aux niveaux de l'lment sur lequel l'action de type chainage a t faite) ne sont pas modifiables.
                if (isActionManageable && actionTieback!.TypeActivation == EnumActiverDesactiver.Activer && actionTieback!.ParentPhase == ParentPhase)
                {
                    isActionManageable = false;
                }
                //Cas dans lesquels l'action de la liste n'est pas modifiable 
                if (isActionManageable && actionTieback!.ParentPhase == ParentPhase && actionTieback!.TypeActivation != EnumActiverDesactiver.Activer)
                {
                    isActionManageable = false;
                }
                if (isActionManageable)
                {
                    // A candidate is excluded when it, or its original activation, is already
                    // targeted in this phase.
                    Guid actionCibleUsedGuid = (actionTieback!.ActionOriginelle ?? actionTieback!).Identifiant;
                    if (usedActionGuids.Contains(actionTieback!.Identifiant) || usedActionGuids.Contains(actionCibleUsedGuid))
                    {
                        isActionManageable = false;
                    }
                }

                // Pour les tirants dans le cas d'un excav/remb
                if (isActionManageable && IsDesactivatedByExcRemb())
                {
                    bool excFound = false;

                    int indexCurentPhase = lstPhases.IndexOf(actionTieback!.ParentPhase);
                    for (int i = indexCurentPhase; i < lstPhases.Count; i++)
                    {
                        foreach (KReaAction action2 in lstPhases[i].Actions)
                        {
                            if (action2 == actionTieback)
                                excFound = true;
                            int indexActionPhase2 = lstPhases.IndexOf(action2.ParentPhase);

                            if (excFound && indexActionPhase2 > indexCurentPhase && (action2 is ActionExcavationEau || action2 is ActionRemblaiement))
                            {
                                // S'il y a une action dans la mme paroi
                                EnumCoteParoi coteToCheck = actionTieback!.ActionOriginelle != null ? actionTieback.ActionOriginelle.CoteApplication : actionTieback!.CoteApplication;
                                if (action2.CoteApplication == coteToCheck)
                                {
                                    isActionManageable = false;
                                }

                            }

                        }
                        if (!isActionManageable)
                            break;
                    }
                }

                // Deactivations are never offered as targets.
                if (isActionManageable && (actionTieback!.TypeActivation != EnumActiverDesactiver.Desactiver))
                {
                    // On ajoute  la liste pour affichage
                    retour.Add(actionTieback!);
                }
            }
            return retour;
        }

        public override string DisplayName
        {
            get
            {
                // Modifications and deactivations show the user-defined name of their original
                // activation. DefaultDisplayName is used when there is no such name or no resolved
                // original.
                ActionDesactivable source = TypeActivation == EnumActiverDesactiver.Activer ? this : ActionOriginelle;

                if (source != null && !string.IsNullOrWhiteSpace(source.UserDefinedName))
                    return source.UserDefinedName;

                return DefaultDisplayName;
            }
        }
        public void SaveUserDefinedName(string inputName)
        {
            // A null input is treated as empty, and surrounding spaces are trimmed. Entering
            // exactly the default name stores an empty string, so the displayed name keeps
            // following DefaultDisplayName.
            string trimmed = (inputName ?? string.Empty).Trim();

            UserDefinedName = string.Equals(trimmed, DefaultDisplayName, StringComparison.CurrentCulture)
                ? string.Empty
                : trimmed;
        }

        public bool CheckNameUnicity()
        {
            // Only activations that have a user-defined name and a phasage are checked. A
            // modification or deactivation always passes.
            if (TypeActivation != EnumActiverDesactiver.Activer || string.IsNullOrWhiteSpace(UserDefinedName) || ParentPhase?.ParentPhasage == null)
                return true;

            string currentDisplayName = DisplayName;

            foreach (ActionDesactivable action in EnumeratePhasageActions(ParentPhase.ParentPhasage))
            {
                if (ReferenceEquals(action, this) || action.Identifiant == Identifiant)
                    continue;

                if (action.TypeActivation != EnumActiverDesactiver.Activer)
                    continue;

                // Names are compared without case using the current culture, against the other
                // activations in the phasage, including those nested in multiple actions.
                if (string.Equals(action.DisplayName, currentDisplayName, StringComparison.CurrentCultureIgnoreCase))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Yields the reversible actions of each phase in branch order, followed by the sub-actions
        /// of any IKReaActionMultiple. An action that is both yields itself and then its children.
        /// </summary>
        private static IEnumerable<ActionDesactivable> EnumeratePhasageActions(Phasage phasage)
        {
            foreach (Phase phase in phasage.GetPhasesOrderedByBranchHierarchy())
            {
                foreach (KReaAction action in phase.Actions)
                {
                    if (action is ActionDesactivable actionDesactivable)
                        yield return actionDesactivable;

                    if (action is IKReaActionMultiple multiAction)
                    {
                        foreach (ActionDesactivable actionDesactivableMultiple in multiAction.GetActions())
                            yield return actionDesactivableMultiple;
                    }
                }
            }
        }

        #region IDoubleActivation
        public virtual bool HasCurrentDoubleActivation => false;
        public virtual bool IsFakeActivation { get; set; } = false;
        /// <summary>
        /// Without a user-defined name, the export name is "n°" followed by the action's position
        /// among activations of its type in the phasage.
        /// </summary>
        public string GetNameForExport<T>() where T : ActionDesactivable
        {
            if (string.IsNullOrEmpty(UserDefinedName))
                return $"n°{GetNumeroActionInPhasage(TypeAction)}";
            else
                return UserDefinedName;
        }
        [XmlIgnore]

        public override int NumeroAction
        {
            // Activations are numbered by their position in the phasage. Modifications and
            // deactivations reuse their target's number, which resolves back to the original
            // activation. The number is 0 when the target cannot be resolved.
            get
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    return GetNumeroActionInPhasage(TypeAction);
                }
                else if (ActionCible != null)
                {
                    return ActionCible.NumeroAction;
                }
                else
                {
                    return 0;
                }
            }
        }

        public string UserDefinedName { get; set; } = string.Empty;
        /// <summary>
        /// Counts activations of the given type, starting at 1, in branch order, including those
        /// nested in multiple actions of that type. For example, with two slab activations in the
        /// first phase, the first one in the second phase gets 3. The result is 0 when this action
        /// is not one of the counted activations.
        /// </summary>
        protected int GetNumeroActionInPhasage(EnumActions typeAction)
        {
            int num = 1;
            foreach (Phase phase in ParentPhase.ParentPhasage.GetPhasesOrderedByBranchHierarchy())
            {

                foreach (KReaAction action in phase.Actions)
                {
                    if (action.TypeAction == typeAction)
                    {
                        if (action is ActionDesactivable actionTieback && actionTieback.TypeActivation == EnumActiverDesactiver.Activer)
                        {
                            if (action.Identifiant == Identifiant)
                            {
                                return num;
                            }
                            num++;
                        }
                    }
                    if (action is IKReaActionMultiple parentAction && parentAction.TypeActions == typeAction)
                    {
                        foreach (KReaAction subaction in parentAction.GetActions())
                        {
                            if (subaction.TypeAction == typeAction)
                            {
                                if (subaction is ActionDesactivable actionTieback && actionTieback.TypeActivation == EnumActiverDesactiver.Activer)
                                {
                                    if (subaction.Identifiant == Identifiant)
                                    {
                                        return num;
                                    }
                                    num++;
                                }
                            }
                        }
                    }

                }
            }
            return 0;
        }
        /// <summary>
        /// Default with no initial action. Subclasses may override it.
        /// </summary>
        public virtual KReaAction GetInitialAction()
        {
            return null;
        }
        #endregion
        #endregion


    }
}
