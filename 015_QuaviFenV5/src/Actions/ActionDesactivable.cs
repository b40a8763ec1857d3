/*
 * Base for actions that are activated in one phase and can later be modified or deactivated by
 * another action of the same type. The link is stored only as the GUID GuidActionDesactive and
 * resolved through the phasage each time it is read. ActionCible follows one link, and
 * ActionOriginelle walks the chain back to the activation. ActionDesactivation searches the other
 * way, for the deactivation that targets this action. GetDesactivableActions lists the actions
 * this one may target, and GetNumeroActionInPhasage numbers the activations.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QuaviFenV5.Actions
{
	public abstract class ActionDesactivable : KReaAction
	{
		private EnumActiverDesactiver _TypeActivation;

		public EnumActiverDesactiver TypeActivation
		{
			get
			{
				return _TypeActivation;
			}
			// Setting Activer erases the target link, so when both change, set TypeActivation
			// before ActionCible.
			set
			{
				_TypeActivation = value;
				if (_TypeActivation == EnumActiverDesactiver.Activer)
				{
					ActionCible = null;
				}
			}
		}

		public Guid GuidActionDesactive { get; set; }
		
		public string UserDefinedName { get; set; } = string.Empty;

		/// <summary>
		/// Subclasses returning true exclude candidates that a later excavation or backfill on the
		/// same side makes unavailable; see GetDesactivableActions.
		/// </summary>
		protected virtual bool IsDesactivatedByExcRemb()
		{
			return false;
		}

		/// <summary>
		/// Follows ActionCible links until it reaches an Activer action. It returns null when a
		/// link fails to resolve.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public ActionDesactivable? ActionOriginelle
		{
			get
			{
				ActionDesactivable actionVersComparer = ActionCible;
				while (actionVersComparer != null && actionVersComparer.TypeActivation != EnumActiverDesactiver.Activer)
				{
					actionVersComparer = actionVersComparer.ActionCible;
				}

				return actionVersComparer;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public ActionDesactivable? ActionCible
		{
			// Guid.Empty means no target. Otherwise the GUID is looked up in the phasage on every
			// read, and a match that is not an ActionDesactivable yields null.
			get
			{
				if (GuidActionDesactive == Guid.Empty)
				{
					return null;
				}

				ActionDesactivable actionDesactivable = ParentPhase.ParentPhasage!.GetActionInPhasageByGUID(GuidActionDesactive) as ActionDesactivable;
				if (actionDesactivable != null)
				{
					return actionDesactivable;
				}

				return null;
			}
			set
			{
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
		
		[System.Xml.Serialization.XmlIgnore]
		public ActionDesactivable? ActionDesactivation
		{
			// Only an action with no target of its own can have one. The result is the first
			// Desactiver action of the same type, in branch-hierarchy phase order, whose GUID
			// equals this action's Identifiant.
			get
			{
				if (GuidActionDesactive != Guid.Empty)
				{
					return null;
				}

				foreach (Phase phase in ParentPhase!.ParentPhasage!.GetPhasesOrderedByBranchHierarchy())
				{
					foreach (KReaAction action in phase.GetListeDesActionsDuType(TypeAction))
					{
						if (action is ActionDesactivable)
						{
							ActionDesactivable actionDesactivable = (ActionDesactivable)action;
							if (actionDesactivable.TypeActivation == EnumActiverDesactiver.Desactiver && actionDesactivable.GuidActionDesactive == Identifiant)
							{
								return actionDesactivable;
							}
						}
					}
				}

				return null;
			}
		}

		public override bool CheckIntegrity()
		{
			// When a modification or deactivation has nothing left to target, it turns back into
			// an activation, which also clears its link. This override never reports failure.
			if (TypeActivation != EnumActiverDesactiver.Activer)
			{
				List<ActionDesactivable> desactivableActions = GetDesactivableActions();
				if (desactivableActions.Count == 0)
				{
					TypeActivation = EnumActiverDesactiver.Activer;
				}
			}

			return true;
		}

		protected ActionDesactivable()
		{
			TypeActivation = EnumActiverDesactiver.Activer;
			GuidActionDesactive = Guid.Empty;
		}

		/// <summary>
		/// The foreach casts each active action to ActionDesactivable. Candidates exclude
		/// deactivations and activations in this same phase.
		/// </summary>
		public List<ActionDesactivable> GetDesactivableActions()
		{
			List<KReaAction> actionsActivesAtPhase = ParentPhase.ParentPhasage!.GetActionsActivesAtPhase(TypeAction, ParentPhase, true, this);
			List<ActionDesactivable> list = new List<ActionDesactivable>();
			List<Phase> allParentPhases = ParentPhase.GetAllParentPhases(true);
			foreach (ActionDesactivable item in actionsActivesAtPhase)
			{
				bool flag = true;
				if (item.TypeActivation == EnumActiverDesactiver.Activer && item.ParentPhase == ParentPhase)
				{
					flag = false;
				}

				// Starting at the candidate's phase in the parent-phase list, an excavation or
				// backfill found after the candidate in a later phase excludes it. That holds only
				// when it is applied on the side of the candidate's original activation, or of the
				// candidate itself if it has none.
				if (flag && IsDesactivatedByExcRemb())
				{
					bool flag2 = false;
					int num = allParentPhases.IndexOf(item.ParentPhase);
					for (int num2 = num; num2 < allParentPhases.Count; num2++)
					{
						foreach (KReaAction action in allParentPhases[num2].Actions)
						{
							if (action == item)
							{
								flag2 = true;
							}

							int num3 = allParentPhases.IndexOf(action.ParentPhase);
							if (flag2 && num3 > num && (action is ActionExcavationEau || action is ActionRemblaiement))
							{
								EnumCoteParoi coteParoi = ((item.ActionOriginelle != null) ? item.ActionOriginelle.CoteApplication : item.CoteApplication);
								if (action.CoteApplication == coteParoi)
								{
									flag = false;
									break;
								}
							}
						}

						if (!flag)
						{
							break;
						}
					}
				}

				if (flag && item.TypeActivation != EnumActiverDesactiver.Desactiver)
				{
					list.Add(item);
				}
			}

			return list;
		}

		/// <summary>
		/// A user-given name wins; otherwise the export name is the activation rank, such as "n°3".
		/// </summary>
		public string GetNameForExport<T>() where T : ActionDesactivable
		{
			if (string.IsNullOrEmpty(UserDefinedName))
			{
				return $"n°{GetNumeroActionInPhasage<T>()}";
			}

			return UserDefinedName;
		}

		/// <summary>
		/// The rank is 1-based over activations of T, taken in branch-hierarchy phase order and
		/// then in each phase's action order. It returns 0 when this action is not among them, for
		/// example when it is not itself an activation.
		/// </summary>
		protected int GetNumeroActionInPhasage<T>() where T : ActionDesactivable
        {
			int num = 1;
			foreach (Phase phase in ParentPhase!.ParentPhasage!.GetPhasesOrderedByBranchHierarchy())
			{
				foreach (KReaAction action in phase.Actions)
				{
					T val = action as T;
					if (val != null && val.TypeActivation == EnumActiverDesactiver.Activer)
					{
						if (action.Identifiant == Identifiant)
						{
							return num;
						}

						num++;
					}
				}
			}

			return 0;
		}
	}
}
