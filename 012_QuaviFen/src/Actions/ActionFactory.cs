/*
 * Builds KReaAction instances from EnumActions values and decides which action types a project may
 * offer in its current context. CreateAction maps each enum value to a new action attached to the
 * given phase. FilterFromContext copies the caller's list and strips types using the static rule
 * lists below. Which lists apply depends on the running program (AMRetain or the others), the
 * project type, the selected phase, its seismic state, the Beta d settings and the shape of a 3D
 * excavation. The rule lists are private, built once when the type is initialized and only read
 * afterwards, so every call applies the same rules.
 */
using QuaviFen.Actions.Actions3D;
using QuaviFen.Actions.Obsoletes;
using QuaviFen.DonneesInitiales;
using System.Collections.Generic;
using System.Linq;

namespace QuaviFen.Actions
{
	/// <summary>
	/// Creates actions from the EnumActions enumerator.
	/// </summary>
	public static class ActionFactory
	{
		/// <summary>
		/// Creates an action of a specified type and sets its parent phase.
		/// </summary>
		/// <param name="typeAction">The type of the action to create</param>
		/// <param name="parentPhase">The parent phase of the action</param>
		/// <returns></returns>
		public static KReaAction CreateAction(EnumActions typeAction, Phase parentPhase)
		{
			// Each case builds a fresh action and hands parentPhase to its constructor, so the new
			// action is bound to that phase from the start.
			switch (typeAction)
			{
				case EnumActions.PousseeReduite:
					return new ActionPousseeReduite(parentPhase);
				case EnumActions.PressionMaximale:
					return new ActionPressionMaximale(parentPhase);
				case EnumActions.SurchargeCaquotPhasage:
					return new ActionSurchargeCaquotPhasage(parentPhase);
				case EnumActions.SurchargeBoussinesq:
					return new ActionSurchargeBoussinesq(parentPhase);
				case EnumActions.SurchargeGraux:
					return new ActionSurchargeGraux(parentPhase);
				case EnumActions.Moment:
					return new ActionMoment(parentPhase);
				case EnumActions.ChargesTrapezoidales:
					return new ActionChargeTrapezoidale(parentPhase);
				case EnumActions.ForceLineaire:
					return new ActionForceLineaire(parentPhase);
				case EnumActions.ExcavationEau:
					return new ActionExcavationEau(parentPhase);
				case EnumActions.Remblaiement:
					return new ActionRemblaiement(parentPhase);
				case EnumActions.Risberme:
					return new ActionRisberme(parentPhase);
				case EnumActions.PoseBlindage:
					return new ActionPoseBlindage(parentPhase);
				case EnumActions.Buton:
					return new ActionButon(parentPhase);
				case EnumActions.Tirant:
					return new ActionTirant(parentPhase);
				case EnumActions.Encastrement:
					return new ActionEncastrement(parentPhase);
				case EnumActions.AppuiSurfacique:
					return new ActionAppuiSurfacique(parentPhase);
				case EnumActions.Lierne:
					return new ActionLierne(parentPhase);
				case EnumActions.ModificationRaideurEcran:
					return new ActionModificationRaideurEcran(parentPhase);
				case EnumActions.AssistantCorrosion:
					return new ActionModificationRaideurEcran(parentPhase);
				case EnumActions.RehausseEcran:
					return new ActionRehausseEcran(parentPhase);
				case EnumActions.AncrageLiaison:
					return new ActionAncrageLiaison(parentPhase);
				case EnumActions.Dalle:
					return new ActionDalle(parentPhase);
				case EnumActions.RedefinitionCouchesSols:
					return new ActionRedefinitionCouchesSols(parentPhase);
				case EnumActions.PousseeButeeImposee:
					return new ActionPousseeButeeImposee(parentPhase);
				case EnumActions.ActionHydraulique:
					return new ActionHydraulique(parentPhase);
				case EnumActions.CoefficientMEL:
					return new ActionCoefficientMEL(parentPhase);
				case EnumActions.ModificationFacteurBetaD:
					return new ActionModificationFacteurBetaD(parentPhase);
				case EnumActions.OptionsKranz:
					return new ActionOptionKranz(parentPhase);
				case EnumActions.Seisme:
					return new ActionSeisme(parentPhase);
				case EnumActions.CoefficientPartiels:
					return new ActionCoefficientPartiels(parentPhase);
				case EnumActions.Excavation3D:
					return new ActionExcavation3D(parentPhase);
				case EnumActions.Lierne3D:
					return new ActionLierne3D(parentPhase);
				case EnumActions.Poutre3D:
					return new ActionPoutre3D(parentPhase);
				case EnumActions.ActionHydraulique3D:
					return new ActionHydraulique3D(parentPhase);
				case EnumActions.ActionTirantScelle3D:
					return new ActionTirantScelle3D(parentPhase);
				case EnumActions.ActionTirantLiaison3D:
					return new ActionTirantLiaison3D(parentPhase);
				case EnumActions.Remblaiement3D:
					return new ActionRemblaiement3D(parentPhase);
				case EnumActions.Dalle3D:
					return new ActionDalle3D(parentPhase);
				case EnumActions.ActionSurchargeCaquot3D:
					return new ActionSurchargeCaquot3D(parentPhase);
				case EnumActions.ActionSurchargeBoussinesq3D:
					return new ActionSurchargeBoussinesq3D(parentPhase);
				case EnumActions.ActionModificationEcran3D:
					return new ActionModificationEcran3D(parentPhase);
				case EnumActions.Bracon:
					return new ActionBracon3D(parentPhase);
				case EnumActions.ActionRadier3D:
					return new ActionRadier3D(parentPhase);
				case EnumActions.ActionButon3D:
					return new ActionButon3D(parentPhase);
				case EnumActions.RedefinitionCouchesSols3D:
					return new ActionRedefinitionCouchesSols3D(parentPhase);
				case EnumActions.ForcePonctuelle3D:
					return new ActionForcePonctuelle3D(parentPhase);
				case EnumActions.PousseeButeeImposee3D:
					return new ActionPousseeButeeImposee3d(parentPhase);
				case EnumActions.ChargeSurfacique3D:
					return new ChargeSurfacique3D(parentPhase);
				case EnumActions.Buton3DMultiple:
					return new Buton3DMultiple(parentPhase);
				case EnumActions.TirantScelle3DMultiple:
					return new TirantScelle3DMultiple(parentPhase);
				case EnumActions.ForcePonctuelle3DMultiple:
					return new ForcePonctuelle3DMultiple(parentPhase);
				case EnumActions.Poutre3DMultiple:
					return new Poutre3DMultiple(parentPhase);
				// Any enum value without a case here, including one added to EnumActions later,
				// throws ArgumentOutOfRangeException instead of returning null.
				default:
					throw new System.ArgumentOutOfRangeException(nameof(typeAction));

			}
		}

		/// <summary>
		/// Gets the enum values that are not 3D actions
		/// </summary>
		/// <returns></returns>
		private static IEnumerable<EnumActions> FilterEnumActions3D()
		{
			// Walks every declared EnumActions value lazily and yields those that IsAction3D
			// rejects. The result becomes NotAllowedIn3D, so removing it in a 3D project leaves
			// only the types IsAction3D accepts.
			foreach (EnumActions enumValue in System.Enum.GetValues(typeof(EnumActions)))
			{
				if (!enumValue.IsAction3D())
				{
					yield return enumValue;
				}
			}
		}

		/// <summary>
		/// Action types not allowed when in "single wall" mode
		/// </summary>
		private static readonly List<EnumActions> NotAllowedInSingleWall = new()
		{
			EnumActions.AncrageLiaison,
			EnumActions.Dalle
		};


		/// <summary>
		/// Action types not allowed when in "AMRetain" mode
		/// </summary>
		private static readonly List<EnumActions> NotAllowedInAMRetain = new() {
			EnumActions.SurchargeGraux,
			EnumActions.PoseBlindage,
			EnumActions.PousseeButeeImposee,
			EnumActions.PousseeReduite,
			EnumActions.Lierne,
			EnumActions.AppuiSurfacique,
			EnumActions.Dalle,
			EnumActions.ModificationRaideurEcran,
			EnumActions.RehausseEcran,
			EnumActions.Excavation3D,
			EnumActions.Lierne3D,
			EnumActions.Poutre3D,
			EnumActions.ActionHydraulique3D,
			EnumActions.ActionTirantScelle3D,
			EnumActions.ActionTirantLiaison3D,
			EnumActions.Remblaiement3D,
			EnumActions.ActionSurchargeCaquot3D,
			EnumActions.ActionSurchargeBoussinesq3D,
			EnumActions.ActionModificationEcran3D,
			EnumActions.Bracon,
			EnumActions.ForcePonctuelle3D,
			EnumActions.PousseeButeeImposee3D,
			EnumActions.ChargeSurfacique3D,
			EnumActions.RedefinitionCouchesSols3D,
			EnumActions.Dalle3D,
			EnumActions.ActionRadier3D,
			EnumActions.ActionButon3D,
			EnumActions.Poutre3DMultiple
		};

		/// <summary>
		/// Action types not allowed when in "AMRetain" mode and in the initial phase
		/// </summary>
		private static readonly List<EnumActions> NotAllowedInAMRetainInInitialPhase = new() {
			EnumActions.SurchargeBoussinesq,
			EnumActions.AssistantCorrosion,
			EnumActions.ModificationFacteurBetaD
		};

		/// <summary>
		/// Action types not allowed in the initial phase
		/// </summary>
		private static readonly List<EnumActions> NotAllowedInInitialPhase = new()
		{
			EnumActions.PoseBlindage,
			EnumActions.RedefinitionCouchesSols,
			EnumActions.PousseeButeeImposee,
			EnumActions.ChargesTrapezoidales,
			EnumActions.ForceLineaire,
			EnumActions.Moment,
			EnumActions.SurchargeGraux,
			EnumActions.ModificationRaideurEcran,
			EnumActions.PousseeButeeImposee3D,
			EnumActions.Lierne3D,
			EnumActions.Poutre3D,
			EnumActions.ActionTirantScelle3D,
			EnumActions.ActionTirantLiaison3D,
			EnumActions.Remblaiement3D,
			EnumActions.ActionModificationEcran3D,
			EnumActions.Bracon,
			EnumActions.ForcePonctuelle3D,
			EnumActions.PousseeButeeImposee3D,
			EnumActions.ChargeSurfacique3D,
			EnumActions.RedefinitionCouchesSols3D,
			EnumActions.Dalle3D,
			EnumActions.ActionRadier3D,
			EnumActions.ActionButon3D,
			EnumActions.Poutre3DMultiple,
			EnumActions.Excavation3D,
			EnumActions.ForcePonctuelle3DMultiple
		};

		/// <summary>
		/// Action types not allowed during phasage phase
		/// </summary>
		private static readonly List<EnumActions> NotAllowedDuringPhasage = new()
		{
			EnumActions.PousseeReduite
		};

		/// <summary>
		/// Action types not allowed when Beta d is not activated
		/// </summary>
		private static readonly List<EnumActions> NotAllowedIfBetaDNotActivated = new() {
			EnumActions.ModificationFacteurBetaD
		};

		/// <summary>
		/// Action types not allowed in a 2D project
		/// </summary>
		private static readonly List<EnumActions> NotAllowedInKRea2D = new()
		{
			EnumActions.AssistantCorrosion,
			EnumActions.ModificationFacteurBetaD,
			EnumActions.Excavation3D,
			EnumActions.Lierne3D,
			EnumActions.Poutre3D,
			EnumActions.ActionHydraulique3D,
			EnumActions.ActionTirantScelle3D,
			EnumActions.ActionTirantLiaison3D,
			EnumActions.Remblaiement3D,
			EnumActions.ActionSurchargeCaquot3D,
			EnumActions.ActionSurchargeBoussinesq3D,
			EnumActions.ActionModificationEcran3D,
			EnumActions.Bracon,
			EnumActions.ForcePonctuelle3D,
			EnumActions.PousseeButeeImposee3D,
			EnumActions.ChargeSurfacique3D,
			EnumActions.RedefinitionCouchesSols3D,
			EnumActions.Dalle3D,
			EnumActions.ActionRadier3D,
			EnumActions.ActionButon3D,
			EnumActions.Poutre3DMultiple,
			EnumActions.TirantScelle3DMultiple,
			EnumActions.ForcePonctuelle3DMultiple,
			EnumActions.Buton3DMultiple
		};

		/// <summary>
		/// Action types not allowed during seismic phases
		/// </summary>
		private static readonly List<EnumActions> NotAllowedInSeismicPhase = new()
		{
			EnumActions.PousseeButeeImposee,
			EnumActions.RehausseEcran
		};

		/// <summary>
		/// Action types currently disabled
		/// </summary>
		private static readonly List<EnumActions> CurrentlyDisabledActions = new();

		/// <summary>
		/// Action types not allowed when the excavation is not closed (or undefined)
		/// </summary>
		private static readonly List<EnumActions> NotAllowedWhenOpenExcavation = new()
		{
			EnumActions.Dalle3D,
			EnumActions.ActionRadier3D
		};

		/// <summary>
		/// Action types not allowed in a 3D project
		/// </summary>
		private static readonly List<EnumActions> NotAllowedIn3D = FilterEnumActions3D().ToList();

		/// <summary>
		/// Removes the action types not allowed in that context
		/// </summary>
		/// <param name="project"></param>
		/// <param name="typeActionList"></param>
		/// <returns></returns>
		public static List<EnumActions> FilterFromContext(Project project, List<EnumActions> typeActionList)
		{
			// A null project skips all filtering and returns the caller's own list instance, not a
			// copy, so later changes to the result also change the input.
			if (project is null)
			{
				return typeActionList;
			}

			// All later removals work on this copy, so typeActionList itself is never modified on
			// this path. List.Remove drops only the first matching entry and ignores types that
			// are absent, so the rule lists may name types the caller never offered.
			var filteredList = new List<EnumActions>(typeActionList);
			// This list is created empty, so this step removes nothing while it stays empty.
			CurrentlyDisabledActions.ForEach(x=>filteredList.Remove(x));

			// AMRetain applies its own exclusion list instead of the 2D or 3D lists of the else
			// branch; the phase, single-wall and open-excavation rules further down still apply in
			// every program.
			if (Configuration.ProgramName == Configuration.EnumProgram.AMRetain)
			{
				NotAllowedInAMRetain.ForEach(x => filteredList.Remove(x));
				// Remove the ModificationBetaD action if Beta d is not activated
				if (!project.DonneesProjet1.ProprietesEcran.AppliquerModificationFacteurBetaD)
				{
					// ModificationFacteurBetaD survives if the first wall has Beta d on, or if the
					// project is DoubleEcran and the second wall has it on. For example,
					// DoubleEcran with wall 1 off and wall 2 on keeps it. SimpleEcran with wall 1
					// off removes it, and short-circuiting means DonneesProjet2 is never read.
					if (project.ProjectOptions.TypeProjet != EnumTypeProjet.DoubleEcran
						|| !project.DonneesProjet2.ProprietesEcran.AppliquerModificationFacteurBetaD)
					{
						NotAllowedIfBetaDNotActivated.ForEach(x => filteredList.Remove(x));
					}
				}

				// These AMRetain initial-phase removals add to the general initial-phase removals
				// applied below.
				if (project.SelectedPhaseIndex == 0)
				{
					NotAllowedInAMRetainInInitialPhase.ForEach(x => filteredList.Remove(x));
				}
			}
			else // Checks for K-Rea or K-Rea 3D only
			{
				// Every project type other than Ecran3D counts as 2D here, including SimpleEcran
				// and DoubleEcran.
				if (project.ProjectOptions.TypeProjet != EnumTypeProjet.Ecran3D)
				{
					// The 2D list removes the 3D types plus AssistantCorrosion and
					// ModificationFacteurBetaD, which outside AMRetain are therefore never offered
					// in a 2D project.
					NotAllowedInKRea2D.ForEach(x => filteredList.Remove(x));
				}
				else //Checks specific to 3D projects
				{
					// Removing every non-3D type leaves only the types that IsAction3D accepts.
					NotAllowedIn3D.ForEach(x => filteredList.Remove(x));
				}
			}

			// Index 0 is treated as the initial phase; any other index is a phasage phase and gets
			// the phasage and seismic rules instead.
			if (project.SelectedPhaseIndex == 0)
			{
				NotAllowedInInitialPhase.ForEach(x => filteredList.Remove(x));
			}
			else
			{
				NotAllowedDuringPhasage.ForEach(x => filteredList.Remove(x));
				// The bounds check lets an index past the end of the phase list skip the seismic
				// test instead of throwing.
				if (project.SelectedPhaseIndex < project.DonneesProjet1.Phasage.Phases.Count)
				{
					bool useP218 = project.DonneesProjet1.Phasage.Phases[project.SelectedPhaseIndex].CanSetDynamique;
					// Both flags must be true for the phase to count as seismic. A dynamic phase
					// whose CanSetDynamique is false keeps PousseeButeeImposee and RehausseEcran.
					if (project.DonneesProjet1.Phasage.Phases[project.SelectedPhaseIndex].EstDynamique == true && useP218 == true)
					{
						NotAllowedInSeismicPhase.ForEach(x => filteredList.Remove(x));
					}
				}
			}

			// AncrageLiaison and Dalle are removed from single-wall projects in every program, not
			// only outside AMRetain.
			if (project.ProjectOptions.TypeProjet == EnumTypeProjet.SimpleEcran)
			{
				NotAllowedInSingleWall.ForEach(x => filteredList.Remove(x));
			}

			// If Structure3D or QuelconqueStructure is null, the null-conditional comparisons
			// evaluate to false, so the types are kept. Only a defined, arbitrary-shaped
			// excavation reported as not closed loses Dalle3D and ActionRadier3D.
			if (project.ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D 
				&& project.Structure3D?.FormeFouille == EnumFormeFouille.FormeQuelconque 
				&& project.Structure3D?.QuelconqueStructure?.IsClosed == false)
			{
				NotAllowedWhenOpenExcavation.ForEach(x => filteredList.Remove(x));
			}

			// Example: outside AMRetain, a SimpleEcran project at phase 0 loses the 2D list, the
			// initial-phase list (Moment, for instance) and the single-wall list (Dalle, for
			// instance). At phase 2 it would instead lose PousseeReduite, plus the seismic types
			// if that phase is dynamic.
			return filteredList;
		}
	}
}
