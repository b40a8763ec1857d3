/*
 * Creates a new action object for a given action kind and phase, and narrows a list of action
 * kinds to those that the active project, program and selected phase accept. CreateAction is a
 * single switch that throws NotSupportedException for any kind it does not list. FilterFromContext
 * works on a copy of the caller's list. It removes kinds by applying the static exclusion lists in
 * turn, based on the active project's program, selected phase index, wall type and beta-D
 * settings. Removal is by value, so kinds missing from the list are ignored, and a kind named by
 * several exclusion lists is removed by the first list that names it.
 */
using QuaviFenV5.Actions.Obsoletes;
using QuaviFenV5.DonneesInitiales;
using System;
using System.Collections.Generic;

namespace QuaviFenV5.Actions
{
    /// <summary>
    /// Holds no per-instance state; the exclusion lists below are static and are only read here, so
    /// every call sees the same sets.
    /// </summary>
    public static class ActionFactory
    {
        /// <summary>
        /// Returns a fresh action of the requested kind and passes parentPhase to its constructor,
        /// which sets that kind's defaults (ActionForceLineaire, for example, starts as Activer,
        /// Permanente and Defavorable). An enum value without a case here raises
        /// NotSupportedException carrying the value's name.
        /// </summary>
        public static KReaAction CreateAction(KReaAction.EnumActions typeAction, Phase parentPhase)
        {

            switch (typeAction)
            {
                case KReaAction.EnumActions.PousseeReduite:
                    return new ActionPousseeReduite(parentPhase);
                case KReaAction.EnumActions.PressionMaximale:
                    return new QuaviFenV5.Actions.Obsoletes.ActionPressionMaximale(parentPhase);
                case KReaAction.EnumActions.SurchargeCaquotPhasage:
                    return new ActionSurchargeCaquotPhasage(parentPhase);
                case KReaAction.EnumActions.SurchargeBoussinesq:
                    return new ActionSurchargeBoussinesq(parentPhase);
                case KReaAction.EnumActions.SurchargeGraux:
                    return new ActionSurchargeGraux(parentPhase);
                case KReaAction.EnumActions.Moment:
                    return new ActionMoment(parentPhase);
                case KReaAction.EnumActions.ChargesTrapezoidales:
                    return new ActionChargeTrapezoidale(parentPhase);
                case KReaAction.EnumActions.ForceLineaire:
                    return new ActionForceLineaire(parentPhase);
                case KReaAction.EnumActions.ExcavationEau:
                    return new ActionExcavationEau(parentPhase);
                case KReaAction.EnumActions.Remblaiement:
                    return new ActionRemblaiement(parentPhase);
                case KReaAction.EnumActions.Risberme:
                    return new ActionRisberme(parentPhase);
                case KReaAction.EnumActions.PoseBlindage:
                    return new ActionPoseBlindage(parentPhase);
                case KReaAction.EnumActions.Buton:
                    return new ActionButon(parentPhase);
                case KReaAction.EnumActions.Tirant:
                    return new ActionTirant(parentPhase);
                case KReaAction.EnumActions.Encastrement:
                    return new ActionEncastrement(parentPhase);
                case KReaAction.EnumActions.AppuiSurfacique:
                    return new ActionAppuiSurfacique(parentPhase);
                case KReaAction.EnumActions.Lierne:
                    return new ActionLierne(parentPhase);
                case KReaAction.EnumActions.ModificationRaideurEcran:
                    return new ActionModificationRaideurEcran(parentPhase);
                case KReaAction.EnumActions.AssistantCorrosion:
                    return new ActionModificationRaideurEcran(parentPhase);
                case KReaAction.EnumActions.RehausseEcran:
                    return new ActionRehausseEcran(parentPhase);
                case KReaAction.EnumActions.AncrageLiaison:
                    return new ActionAncrageLiaison(parentPhase);
                case KReaAction.EnumActions.Dalle:
                    return new ActionDalle(parentPhase);
                case KReaAction.EnumActions.RedefinitionCouchesSols:
                    return new ActionRedefinitionCouchesSols(parentPhase);
                case KReaAction.EnumActions.PousseeButeeImposee:
                    return new ActionPousseeButeeImposee(parentPhase);
                case KReaAction.EnumActions.ActionHydraulique:
                    return new ActionHydraulique(parentPhase);
                case KReaAction.EnumActions.CoefficientMEL:
                    return new ActionCoefficientMEL(parentPhase);
                case KReaAction.EnumActions.ModificationFacteurBetaD:
                    return new ActionModificationFacteurBetaD(parentPhase);
                case KReaAction.EnumActions.OptionsKranz:
                    return new ActionOptionKranz(parentPhase);
                case KReaAction.EnumActions.Seisme:
                    return new ActionSeisme(parentPhase);
                case KReaAction.EnumActions.CoefficientPartiels:
                    return new ActionCoefficientPartiels(parentPhase);
                default:
                    throw new NotSupportedException(typeAction.ToString());
            }


        }


        /// <summary>
        /// Kinds dropped when the project type is SimpleEcran, whatever the program.
        /// </summary>
        static readonly List<KReaAction.EnumActions> NotAllowedInSingleWall = new List<KReaAction.EnumActions>
                                                            {
                                                                KReaAction.EnumActions.AncrageLiaison ,
                                                                KReaAction.EnumActions.Dalle
                                                            };

        /// <summary>
        /// Kinds dropped whenever the program is AMRetain, in every phase.
        /// </summary>
        static readonly List<KReaAction.EnumActions> NotAllowedInAMRetain = new List<KReaAction.EnumActions>
                                                            {
                                                                KReaAction.EnumActions.SurchargeGraux,
                                                                KReaAction.EnumActions.PoseBlindage ,
                                                                KReaAction.EnumActions.PousseeButeeImposee,
                                                                KReaAction.EnumActions.PousseeReduite,
                                                                KReaAction.EnumActions.Lierne,
                                                                KReaAction.EnumActions.AppuiSurfacique,
                                                                KReaAction.EnumActions.Dalle,
                                                                KReaAction.EnumActions.ModificationRaideurEcran,
                                                                KReaAction.EnumActions.RehausseEcran
                                                             };

        /// <summary>
        /// Kinds dropped only for AMRetain with phase index 0 selected; the general initial-phase
        /// list below is applied on top of this one.
        /// </summary>
        static readonly List<KReaAction.EnumActions> NotAllowedInAMRetainInInitialPhase = new List<KReaAction.EnumActions>
                                                            {
                                                                KReaAction.EnumActions.SurchargeBoussinesq , 
                                                                KReaAction.EnumActions.AssistantCorrosion,
                                                                KReaAction.EnumActions.ModificationFacteurBetaD
                                                            };

        /// <summary>
        /// Kinds dropped in phase index 0 for every program.
        /// </summary>
        static readonly List<KReaAction.EnumActions> NotAllowedInInitialPhase = new List<KReaAction.EnumActions>
                                                            {
                                                                KReaAction.EnumActions.PoseBlindage, 
                                                                KReaAction.EnumActions.RedefinitionCouchesSols,
                                                                KReaAction.EnumActions.PousseeButeeImposee ,
                                                                KReaAction.EnumActions.ChargesTrapezoidales ,
                                                                KReaAction.EnumActions.ForceLineaire ,
                                                                KReaAction.EnumActions.Moment ,
                                                                KReaAction.EnumActions.SurchargeGraux
                                                            };

        /// <summary>
        /// Kinds dropped for every selected phase other than index 0.
        /// </summary>
        static readonly List<KReaAction.EnumActions> NotAllowedDuringPhasage = new List<KReaAction.EnumActions>
                                                            {
                                                                KReaAction.EnumActions.PousseeReduite
                                                            };
        /// <summary>
        /// Applied in AMRetain only, when no wall has the beta-D modification switched on.
        /// </summary>
        static readonly List<KReaAction.EnumActions> NotAllowedIfBetaDNotActivated = new List<KReaAction.EnumActions>
                                                            {
                                                                KReaAction.EnumActions.ModificationFacteurBetaD
                                                            };

        /// <summary>
        /// Applied for every program other than AMRetain.
        /// </summary>
        static readonly List<KReaAction.EnumActions> NotAllowedInKRea = new List<KReaAction.EnumActions>
                                                            {
                                                                KReaAction.EnumActions.AssistantCorrosion ,
                                                                KReaAction.EnumActions.ModificationFacteurBetaD
                                                            };

        /// <summary>
        /// Applied in a non-initial phase that is both EstDynamique and CanSetDynamique.
        /// </summary>
        static readonly List<KReaAction.EnumActions> NotAllowedInSeismicPhase = new List<KReaAction.EnumActions>
                                                            {
                                                                KReaAction.EnumActions.PousseeButeeImposee
                                                                , KReaAction.EnumActions.RehausseEcran
                                                            };

        /// <summary>
        /// Returns a filtered copy of typeActionList, with the filters stacking. For example, with
        /// AMRetain, phase 0 and a single wall: Dalle goes with the AMRetain list,
        /// SurchargeBoussinesq with the AMRetain initial-phase list, Moment with the initial-phase
        /// list, and AncrageLiaison in the single-wall step.
        /// </summary>
        public static List<KReaAction.EnumActions> FilterFromContext(List<KReaAction.EnumActions> typeActionList)
        {
            // With no active project there is no context to read, so the caller's own list
            // instance is returned unfiltered rather than a copy; mutating the result then mutates
            // the input.
            if (Project.ActiveProject == null)
            {
                return typeActionList;
            }

            // Copying keeps the argument unchanged. List.Remove deletes only the first match, so
            // each exclusion list removes at most one occurrence of a kind that appears twice in
            // the input.
            List<KReaAction.EnumActions> newTypeActionList = new List<KReaAction.EnumActions>(typeActionList);

            // The program, phase and wall-type steps remove from the same copy and never add
            // anything, so their order does not change the final list.
            if (Configuration.ProgramName == Configuration.EnumProgram.AMRetain)
            {
                //SingleWall context is not considered here

                NotAllowedInAMRetain.ForEach(x => newTypeActionList.Remove(x));

                // ModificationFacteurBetaD stays available if wall 1 applies the beta-D
                // modification, or if the project is DoubleEcran and wall 2 applies it.
                // Short-circuit || means DonneesProjet2 is read only for DoubleEcran projects.
                if (!Project.ActiveProject.DonneesProjet1.ProprietesEcran.AppliquerModificationFacteurBetaD
                    && (Project.ActiveProject.ProjectOptions.TypeProjet != ProjectOptions.EnumTypeProjet.DoubleEcran
                        || !Project.ActiveProject.DonneesProjet2.ProprietesEcran.AppliquerModificationFacteurBetaD))
                {
                    NotAllowedIfBetaDNotActivated.ForEach(x => newTypeActionList.Remove(x));
                }

                // In AMRetain phase 0, these removals add to the general initial-phase removals
                // made further down.
                if (Project.ActiveProject.SelectedPhaseIndex == 0)
                {
                    NotAllowedInAMRetainInInitialPhase.ForEach(x => newTypeActionList.Remove(x));
                }
            }
            else
            {
                // Outside AMRetain, AssistantCorrosion and ModificationFacteurBetaD are removed
                // regardless of the beta-D settings.
                NotAllowedInKRea.ForEach(x => newTypeActionList.Remove(x));
            }

            // SelectedPhaseIndex 0 is handled as the initial phase; every other index is a phasage
            // step.
            if (Project.ActiveProject.SelectedPhaseIndex == 0)
            {
                NotAllowedInInitialPhase.ForEach(x => newTypeActionList.Remove(x));
            }
            else
            {
                NotAllowedDuringPhasage.ForEach(x => newTypeActionList.Remove(x));

                // The bounds check against wall 1's phase list makes an out-of-range index skip
                // the seismic test instead of throwing; only DonneesProjet1's phases are consulted
                // here.
                if (Project.ActiveProject.SelectedPhaseIndex < Project.ActiveProject.DonneesProjet1.Phasage.Phases.Count)
                {
                    bool canSetDynamique = Project.ActiveProject.DonneesProjet1.Phasage.Phases[Project.ActiveProject.SelectedPhaseIndex].CanSetDynamique;
                    // Both flags must hold: a phase marked EstDynamique whose CanSetDynamique is
                    // false keeps PousseeButeeImposee and RehausseEcran.
                    if (Project.ActiveProject.DonneesProjet1.Phasage.Phases[Project.ActiveProject.SelectedPhaseIndex].EstDynamique && canSetDynamique)
                    {
                        NotAllowedInSeismicPhase.ForEach(x => newTypeActionList.Remove(x));
                    }
                }
            }

            // Runs for every program, so AMRetain single-wall projects also lose AncrageLiaison
            // here, while Dalle is already gone through the AMRetain list.
            if (Project.ActiveProject.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.SimpleEcran)
            {
                NotAllowedInSingleWall.ForEach(x => newTypeActionList.Remove(x));
            }

            return newTypeActionList;
        }
    }
}
