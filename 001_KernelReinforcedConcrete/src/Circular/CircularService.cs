/*
 * Computes ultimate (ULS) and serviceability (SLS) checks for a circular reinforced-concrete
 * section under one ULS and one SLS load set. GetResults flattens the longitudinal bars and their
 * section ratios into index-aligned lists. It builds regular and reversed applied torsors from the
 * chosen Mx/My sign combination and bending mode. The ULS path (interaction diagram, allowable
 * moment, shear) and the SLS path (stress diagram, optional interaction diagram, crack width) then
 * run on them. Reversed results are computed only on request, and each limit state's dominant
 * result is the one with the higher bending mobilization rate. Shear and crack width reuse
 * rectangular-section services by treating the circle as a pseudo-rectangle of depth D and width
 * 0.6 D.
 */
using KernelReinforcedConcrete.Circular.Shared;
using KernelReinforcedConcrete.Circular.SlsFlexural;
using KernelReinforcedConcrete.Circular.UlsFlexural;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.Shared;
using KernelReinforcedConcrete.Shared;
using KernelReinforcedConcrete.SlsCrack;
using KernelReinforcedConcrete.Shear;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Checks;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Results.Design.Sls.Crack;
using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Linq;
using DalveNo.DiagramManager;
using UnitsNet;
using static KernelReinforcedConcrete.Shared.ConstantValues;

namespace KernelReinforcedConcrete.Circular
{
	/// <summary>
	/// Service de calcul pour les sections circulaires.
	/// Analyse les efforts (ULS/SLS) en flexion régulière et inversée,
	/// détermine les résultats mécaniques, les diagrammes d'interaction et les ouvertures de fissures.
	/// </summary>
	public class CircularService
	{
		/// <summary>
		/// Diameter source. Besides building the CircularSection in GetResults, its Diameter is
		/// read directly by the cover, cBottom, depth, bending-status and SLS result helpers.
		/// </summary>
		private readonly ICircularSectionGeometry _circularSection;
		/// <summary>
		/// Raw concrete data, wrapped on each call into a ConcreteDesign together with the per-call
		/// design parameters.
		/// </summary>
		private readonly IConcrete _concrete;
		/// <summary>
		/// Raw steel data, wrapped on each call into a SteelDesign with gammaS and alphaE.
		/// </summary>
		private readonly ISteel _steel;

		/// <summary>
		/// Stores the three inputs as given. Nothing is validated or computed until GetResults
		/// runs.
		/// </summary>
		public CircularService(
			ICircularSectionGeometry circularSectionGeometry,
			IConcrete concrete,
			ISteel steel)
		{
			_circularSection = circularSectionGeometry;
			_concrete = concrete;
			_steel = steel;
		}

		/// <summary>
		/// Point d'entrée principal. Orchestre le calcul ULS et SLS, en flexion régulière et inversée.
		/// Retourne le résultat dominant selon les rapports de mobilisation.
		/// </summary>
		public ICircularLoadSectionResult GetResults(
			EnumUlsSituation ulsSituation,
			EnumSlsSituation slsSituation,
			EnumBendingMode bendingMode,
			ICircularTorsor ulsCircularTorsor,
			ICircularTorsor slsCircularTorsor,
			IConcreteDesignParameters concreteDesignParameters,
			double alphaE,
			double gammaS,
			IAvailableCircularReinforcement availableCircularReinforcement,
			Pressure steelSlsAllowedStress,
			Length wkMax,
			bool calculateInversedDiagrams,
			bool calculateSlsInteractionDiagrams,
			bool includeUlsInversedDiagrams,
			bool includeSlsInversedDiagrams)
		{
			// Design objects are rebuilt on every call so the per-call factors apply. The same
			// instances are passed to every regular and reversed sub-calculation.
			CircularSection circularSection = new(_circularSection.Diameter);
			ConcreteDesign concreteDesign = new(_concrete, concreteDesignParameters);
			SteelDesign steelDesign = new(_steel, gammaS, alphaE);

			// Flattening must come before the reinforcement description is built. Bar i and ratio
			// i of the two output lists then describe the same bar, which GetAsl and
			// GetTensionedBarAnalyse rely on when they index availableSectionRatio by bar
			// position.
			GetPositionedBarItems(
				availableCircularReinforcement.AvailableCircularLongitudinalReinforcement.CircularLongitudinalBars,
				availableCircularReinforcement.AvailableCircularLongitudinalReinforcement.AvailableSectionRatio,
				out List<IPositionedBarType> positionedBarItems,
				out List<double> availableSectionRatio);

			CircularSteelReinforcementDescription steelReinforcement = new(positionedBarItems, availableSectionRatio);
			List<ICircularTransversalZone> circularTransversalZone = availableCircularReinforcement.CircularTransversalZone;

			// All four torsors are built up front, but the two reversed ones feed a calculation
			// only when calculateInversedDiagrams is true.
			AppliedTorsor ulsRegularTorsor = GetRegularResultantTorsor(ulsCircularTorsor, bendingMode);
			AppliedTorsor slsRegularTorsor = GetRegularResultantTorsor(slsCircularTorsor, bendingMode);
			AppliedTorsor ulsInverseTorsor = GetInversedResultantTorsor(ulsCircularTorsor, bendingMode);
			AppliedTorsor slsInverseTorsor = GetInversedResultantTorsor(slsCircularTorsor, bendingMode);

			// Regular ULS and SLS results are always produced, so the dominant pick below always
			// has a non-null regular candidate.
			ICircularResultsUls ulsRegularResults = GetUlsCircularResults(
				ulsRegularTorsor, ulsSituation, circularSection, concreteDesign, steelDesign,
				steelReinforcement, circularTransversalZone, includeUlsInversedDiagrams);

			ICircularResultsSls slsRegularResults = GetSlsCircularResults(
				slsRegularTorsor, slsSituation, circularSection, concreteDesign, steelDesign, steelReinforcement,
				includeSlsInversedDiagrams, alphaE, concreteDesignParameters, steelSlsAllowedStress, wkMax, calculateSlsInteractionDiagrams);

			// These stay null when reversed flexion is not requested. The result then exposes null
			// reversed fields, and the dominant pick falls back to the regular results.
			ICircularResultsUls ulsInverseResults = null;
			ICircularResultsSls slsInverseResults = null;

			if (calculateInversedDiagrams)
			{
				ulsInverseResults = GetUlsCircularResults(
					ulsInverseTorsor, ulsSituation, circularSection, concreteDesign, steelDesign,
					steelReinforcement, circularTransversalZone, includeUlsInversedDiagrams);

				slsInverseResults = GetSlsCircularResults(
					slsInverseTorsor, slsSituation, circularSection, concreteDesign, steelDesign, steelReinforcement,
					includeSlsInversedDiagrams, alphaE, concreteDesignParameters, steelSlsAllowedStress, wkMax, calculateSlsInteractionDiagrams);
			}

			ICircularResultsUls dominantUls = GetMostDimensionalUlsFlexuralCalculation(ulsRegularResults, ulsInverseResults);
			ICircularResultsSls dominantSls = GetMostDimenisonalSlsFlexuralCalculation(slsRegularResults, slsInverseResults);

			return new CircularLoadSectionResult
			{
				UlsCircularResultsRegularFlexion = ulsRegularResults,
				SlsCircularResultsRegularFlexion = slsRegularResults,
				UlsCircularResultsInversedFlexion = ulsInverseResults,
				SlsCircularResultsInversedFlexion = slsInverseResults,
				UlsCircularResults = dominantUls,
				SlsCircularResults = dominantSls
			};
		}

		/// <summary>
		/// Retourne le résultat ULS le plus pénalisant entre flexion régulière et inversée
		/// (celui avec le taux de mobilisation le plus élevé).
		/// </summary>
		private ICircularResultsUls GetMostDimensionalUlsFlexuralCalculation(
			ICircularResultsUls regular,
			ICircularResultsUls inversed)
		{
			// Ties keep the regular result because the comparison is strict, and with no reversed
			// result the regular one is returned directly. Rates are compared signed, as stored.
			// Example: regular 80 and reversed 95 give the reversed result; 90 and 90 give the
			// regular one.
			if (inversed is not null && regular.MobilizationRateOfBendingStrength < inversed.MobilizationRateOfBendingStrength)
				return inversed;

			return regular;
		}

		/// <summary>
		/// Retourne le résultat SLS le plus pénalisant entre flexion régulière et inversée
		/// (celui avec le taux de mobilisation le plus élevé).
		/// </summary>
		private ICircularResultsSls GetMostDimenisonalSlsFlexuralCalculation(
			ICircularResultsSls regular,
			ICircularResultsSls inversed)
		{
			// Same rule as the ULS pick, applied to the SLS rates, which are ratios of the actual
			// moment to the limit moment from the stress diagrams.
			if (inversed is not null && regular.MobilizationRateOfBendingStrength < inversed.MobilizationRateOfBendingStrength)
				return inversed;

			return regular;
		}

		/// <summary>
		/// Construit un AppliedTorsor dans le sens de la flexion régulière,
		/// en appliquant la combinaison Mx/My et en nullifiant l'effort axial ou le moment selon le mode.
		/// </summary>
		private AppliedTorsor GetRegularResultantTorsor(ICircularTorsor circularTorsor, EnumBendingMode bendingMode)
		{
			// N is kept unless the bending mode below clears it.
			Force n = circularTorsor.N;
			Torque mx, my;

			// Picks which stored envelope, positive or negative, supplies each moment for this
			// load case. An unlisted combination falls back to both positive values.
			switch (circularTorsor.CombinationMxMy)
			{
				case EnumCombinationMxMy.MxPosMyPos:
					mx = circularTorsor.MxPos; my = circularTorsor.MyPos;
					break;
				case EnumCombinationMxMy.MxPosMyNeg:
					mx = circularTorsor.MxPos; my = circularTorsor.MyNeg;
					break;
				case EnumCombinationMxMy.MxNegMyPos:
					mx = circularTorsor.MxNeg; my = circularTorsor.MyPos;
					break;
				case EnumCombinationMxMy.MxNegMyNeg:
					mx = circularTorsor.MxNeg; my = circularTorsor.MyNeg;
					break;
				default:
					mx = circularTorsor.MxPos; my = circularTorsor.MyPos;
					break;
			}

			// The mode then zeroes the components it excludes. Simple flexion drops N and the
			// other moment, compound flexion keeps N and drops the other moment, and biaxial drops
			// only N. Any mode not listed keeps N, Mx and My unchanged.
			switch (bendingMode)
			{
				case EnumBendingMode.SimpleFlexionX:
					n = Force.Zero; my = Torque.Zero; break;
				case EnumBendingMode.SimpleFlexionY:
					n = Force.Zero; mx = Torque.Zero; break;
				case EnumBendingMode.CompoundFlexionX:
					my = Torque.Zero; break;
				case EnumBendingMode.CompoundFlexionY:
					mx = Torque.Zero; break;
				case EnumBendingMode.BiaxialFlexion:
					n = Force.Zero; break;
			}

			// The flexion mode is derived from what survives the zeroing. Example:
			// CompoundFlexionX with N = 1.2 MN and Mx = 0.5 MN·m gives NMx even if My was non-zero
			// before.
			EnumFlexionMode flexionMode = GetFlexionMode(n, mx, my);
			// Vx and Vy pass through unchanged whatever the mode, and the two trailing flags are
			// always false here.
			return new AppliedTorsor(n, mx, my, circularTorsor.Vx, circularTorsor.Vy, flexionMode, false, false);
		}

		/// <summary>
		/// Construit un AppliedTorsor dans le sens de la flexion inverse,
		/// en inversant les signes des moments et de l'effort axial selon la combinaison Mx/My.
		/// </summary>
		private AppliedTorsor GetInversedResultantTorsor(ICircularTorsor circularTorsor, EnumBendingMode bendingMode)
		{
			Force n = circularTorsor.N;
			Torque mx, my;

			// Each combination takes the opposite envelope of both moments compared with
			// GetRegularResultantTorsor. MxPosMyPos, for instance, uses MxNeg and MyNeg, and an
			// unlisted combination falls back to both negatives. N is taken as stored, without a
			// sign change.
			switch (circularTorsor.CombinationMxMy)
			{
				case EnumCombinationMxMy.MxPosMyPos:
					mx = circularTorsor.MxNeg; my = circularTorsor.MyNeg;
					break;
				case EnumCombinationMxMy.MxPosMyNeg:
					mx = circularTorsor.MxNeg; my = circularTorsor.MyPos;
					break;
				case EnumCombinationMxMy.MxNegMyPos:
					mx = circularTorsor.MxPos; my = circularTorsor.MyNeg;
					break;
				case EnumCombinationMxMy.MxNegMyNeg:
					mx = circularTorsor.MxPos; my = circularTorsor.MyPos;
					break;
				default:
					mx = circularTorsor.MxNeg; my = circularTorsor.MyNeg;
					break;
			}

			// Same zeroing rules as the regular torsor, so both directions are comparable for a
			// given bending mode.
			switch (bendingMode)
			{
				case EnumBendingMode.SimpleFlexionX:
					n = Force.Zero; my = Torque.Zero; break;
				case EnumBendingMode.SimpleFlexionY:
					n = Force.Zero; mx = Torque.Zero; break;
				case EnumBendingMode.CompoundFlexionX:
					my = Torque.Zero; break;
				case EnumBendingMode.CompoundFlexionY:
					mx = Torque.Zero; break;
				case EnumBendingMode.BiaxialFlexion:
					n = Force.Zero; break;
			}

			EnumFlexionMode flexionMode = GetFlexionMode(n, mx, my);
			return new AppliedTorsor(n, mx, my, circularTorsor.Vx, circularTorsor.Vy, flexionMode, false, false);
		}

		/// <summary>
		/// Calcule les résultats ULS complets : flexion (diagramme d'interaction), cisaillement,
		/// mobilisation du moment résistant et validité.
		/// </summary>
		private ICircularResultsUls GetUlsCircularResults(
			AppliedTorsor ulsResultantTorsor,
			EnumUlsSituation ulsSituation,
			CircularSection circularSection,
			IConcreteDesign concreteDesign,
			ISteelDesign steelDesign,
			ICircularSteelReinforcementDescription steelReinforcement,
			List<ICircularTransversalZone> circularTransversalZone,
			bool includeUlsInversedDiagrams)
		{
			// N with the resultant moment Mres, and the load point coordinates, go into the result
			// whichever branch runs.
			Tuple<Force, Torque> equivalentTorsor = new(ulsResultantTorsor.N, ulsResultantTorsor.Mres);
			Tuple<Length, Length> torsorPosition = new(ulsResultantTorsor.PointLoad.X, ulsResultantTorsor.PointLoad.Y);

			CircularUlsFlexuralResults circularUlsFlexuralResults;
			IInteractionDiagramUls ulsInteractionDiagram;
			Torque allowableBending;
			bool isValid;
			double mobilizationRate;
			IShearResultsUls ulsShearResults;

			// With no longitudinal bar there is no resistance to compute. The else branch returns
			// an invalid result with zero allowable moment and zero rates.
			if (steelReinforcement.PositionedBars.Count > 0)
			{
				// Computed first because the shear check takes it as its bottom steel position.
				// This branch guarantees at least one bar, so the average has a non-zero divisor.
				Length cBottom = GetAverageCBottom(steelReinforcement.PositionedBars);

				circularUlsFlexuralResults = GetUlsFlexuralResults(
					concreteDesign, steelDesign, circularSection, ulsSituation,
					ulsResultantTorsor, steelReinforcement.PositionedBars, steelReinforcement.AvailableSectionRatio,
					includeUlsInversedDiagrams);

				// The interaction diagram is built from the per-strain-diagram results and then
				// read at the applied N to get the allowable moment.
				CircularUlsInteractionDiagramGenerator interactionDiagramGenerator = new();
				ulsInteractionDiagram = interactionDiagramGenerator.GetUlsInteractionDiagram(circularUlsFlexuralResults);

				allowableBending = GetAllowableBending(ulsResultantTorsor.N, ulsInteractionDiagram);
				// Validity compares magnitudes, so the moment's sign does not matter, while the
				// rate keeps the sign of the ratio. Example: Mres = 0.30 MN·m against 0.40 is
				// valid with a rate of 75. A zero allowable moment gives a rate of 0 instead of a
				// division.
				isValid = Math.Abs(ulsResultantTorsor.Mres.MeganewtonMeters) <= Math.Abs(allowableBending.MeganewtonMeters);
				mobilizationRate = allowableBending.MeganewtonMeters != 0
					? 100 * ulsResultantTorsor.Mres.MeganewtonMeters / allowableBending.MeganewtonMeters
					: 0;

				// Shear uses the neutral axis from the flexural solution to classify bars as
				// tensioned, so it must run after GetUlsFlexuralResults.
				ulsShearResults = GetShearResults(
					circularSection, concreteDesign, steelDesign, ulsResultantTorsor,
					circularUlsFlexuralResults.NeutralAxis, ulsSituation, cBottom,
					steelReinforcement, circularTransversalZone);
			}
			else
			{
				// The placeholder flexural results still carry a neutral axis built from the
				// torsor and an empty per-strain list, so their members are non-null.
				circularUlsFlexuralResults = new CircularUlsFlexuralResults
				{
					NeutralAxis = new NeutralAxis(ulsResultantTorsor, circularSection),
					ResultsPerStrainDiagram = []
				};

				ulsInteractionDiagram = new InteractionDiagramUls();
				allowableBending = Torque.Zero;
				isValid = false;
				mobilizationRate = 0;

				// The applied resultant shear is reported as VEd, while every resistance, area and
				// flag is zero or false.
				ulsShearResults = new ShearResultsUls
				{
					VEd = ulsResultantTorsor.Vres,
					IsValidShearEffort = false,
					VRdc = Force.Zero,
					VRdMax = Force.Zero,
					AsTransMin = Area.Zero,
					AsTransNeeded = Area.Zero,
					AsTransAvailable = Area.Zero,
					IsValidShearReinforcementArea = false,
					IsValid = false,
					MobilizationRateOfShearStrength = 0
				};
			}

			// NeutralAxisExtremPoints is left empty for ULS. The SLS path fills its counterpart
			// from the stress diagram.
			return new CircularResultsUls
			{
				EquivalentTorsor = equivalentTorsor,
				UlsInteractionDiagram = ulsInteractionDiagram,
				AllowableBending = allowableBending,
				IsValid = isValid,
				MobilizationRateOfBendingStrength = mobilizationRate,
				TorsorPosition = torsorPosition,
				UlsShearResults = ulsShearResults,
				NeutralAxisExtremPoints = []
			};
		}

		/// <summary>
		/// Calcule les résultats SLS : diagramme de contraintes, diagramme limite ELS,
		/// ouverture de fissures et vérifications de validité.
		/// </summary>
		private ICircularResultsSls GetSlsCircularResults(
			AppliedTorsor slsResultantTorsor,
			EnumSlsSituation slsSituation,
			CircularSection circularSection,
			ConcreteDesign concreteDesign,
			SteelDesign steelDesign,
			CircularSteelReinforcementDescription steelReinforcement,
			bool includeSlsInversedDiagrams,
			double alphaE,
			IConcreteDesignParameters concreteDesignParameters,
			Pressure steelSlsAllowedStress,
			Length wkMax,
			bool calculateSlsInteractionDiagrams)
		{
			// Scales the allowed steel stress by 600/1000. Example: 400 MPa gives 240 MPa.
			Pressure steelHomogenizedSlsAllowedStress = steelSlsAllowedStress / 1000 * 600;
			// Concrete limits are read by situation. Frequent uses the frequent parameters; any
			// other situation reads the quasi-permanent parameters.
			Pressure sigmaMaxAllowed = slsSituation == EnumSlsSituation.Frequent
				? concreteDesignParameters.SlsSigmaMaxAllowedFrequent.Value
				: concreteDesignParameters.SlsSigmaMaxAllowedQuasiPermanent.Value;
			Pressure sigmaMeanAllowed = slsSituation == EnumSlsSituation.Frequent
				? concreteDesignParameters.SlsSigmaMeanAllowedFrequent.Value
				: concreteDesignParameters.SlsSigmaMaxAllowedQuasiPermanent.Value;

			// One service instance serves both the single stress diagram and the optional
			// interaction diagram, so both use the same limits and reinforcement.
			CircularSlsFlexuralService circularSlsFlexuralService = new(
				circularSection,
				steelReinforcement,
				alphaE,
				slsSituation,
				sigmaMaxAllowed,
				sigmaMeanAllowed,
				steelSlsAllowedStress,
				steelHomogenizedSlsAllowedStress,
				concreteDesignParameters.EnsureMeanStress);

			// The result carries both the actual stress diagram and the limit diagram
			// (SlsStressLimitDiagram). The fields below read from both.
			CircularSlsFlexuralSingleDiagramResults slsSingleDiagramResults = circularSlsFlexuralService
				.GetSlsStressDiagram(slsResultantTorsor, true);

			// Crack width is computed before the result object exists and attached afterwards. It
			// is null for any situation other than Permanent.
			ISlsCrackSideResults slsCrackSideResults = GetSlsCrackOpeningResults(
				circularSection, concreteDesign, steelDesign,
				slsResultantTorsor, slsSituation, steelReinforcement.PositionedBars,
				steelReinforcement.AvailableSectionRatio, slsSingleDiagramResults);

			// Concrete stress is the section maximum, and steel stress is the bottom steel value.
			// Dividing by alphaE puts both the steel stress and its allowed value on the
			// homogenized scale. Example: 180 MPa with alphaE = 15 gives 12 MPa.
			Pressure concreteStress = slsSingleDiagramResults.SlsStressDiagram.MaterialExtremumStress.Concrete.Maximum;
			Pressure steelStress = slsSingleDiagramResults.SlsStressDiagram.MaterialStressSet.Steel.Bottom;
			Pressure homogenizedSteelStress = steelStress / alphaE;
			Pressure homogenizedAllowedStress = steelSlsAllowedStress / alphaE;
			// The reported allowable values take the sign of the actual steel stress, and zero
			// counts as positive. Example: steel at -150 MPa with 250 MPa allowed reports -250
			// MPa.
			Pressure homogenizedSteelAllowableStress = steelStress.Megapascals >= 0
				? homogenizedAllowedStress
				: -homogenizedAllowedStress;
			Pressure steelAllowableStress = steelStress.Megapascals >= 0
				? steelSlsAllowedStress
				: -steelSlsAllowedStress;

			// The lower concrete stress is clamped at zero. Its level is the stress-line abscissa
			// at that stress minus the radius.
			Pressure lowerStress = GetLowerStress(slsSingleDiagramResults);
			Length lowerStressLevel = GetLowerLevel(slsSingleDiagramResults, lowerStress, _circularSection.Diameter / 2);

			// Rate = 100 × actual moment / limit moment when the absolute limit moment in MN·m
			// exceeds the numeric value of TolBending, otherwise 0. Example: 0.12 over 0.20 MN·m
			// gives 60. IsValid starts as actual ≤ limit and may be tightened by the crack check
			// below.
			ICircularResultsSls circularResultsSls = new CircularResultsSls
			{
				EquivalentTorsor = new Tuple<Force, Torque>(slsResultantTorsor.N, slsResultantTorsor.Mres),
				NeutralAxisExtremPoints = slsSingleDiagramResults.SlsStressDiagram.SlsStressDiagramLine.IntersectionPointsWithCircle,
				AllowableBending = slsSingleDiagramResults.SlsStressLimitDiagram.TotalResistantEfforts.M,
				MobilizationRateOfBendingStrength = Math.Abs(
					slsSingleDiagramResults.SlsStressLimitDiagram.TotalResistantEfforts.M.MeganewtonMeters) > TolBending.Megapascals
					? 100 * slsSingleDiagramResults.SlsStressDiagram.TotalResistantEfforts.M / slsSingleDiagramResults.SlsStressLimitDiagram.TotalResistantEfforts.M
					: 0,
				ConcreteStress = concreteStress,
				ConcreteStressPosition = circularSection.Radius,
				SteelStress = steelStress,
				SteelHomogenizedStress = homogenizedSteelStress,
				SteelHomogenizedAllowableStress = homogenizedSteelAllowableStress,
				SteelAllowableStress = steelAllowableStress,
				SteelStressPosition = -_circularSection.Diameter / 2,
				LowerStress = lowerStress,
				LowerStressLevel = lowerStressLevel,
				TorsorPosition = new Tuple<Length, Length>(slsResultantTorsor.PointLoad.X, slsResultantTorsor.PointLoad.Y),
				IsThereSlsCrackSideResults = false,
				IsValid = slsSingleDiagramResults.SlsStressDiagram.TotalResistantEfforts.M
					<= slsSingleDiagramResults.SlsStressLimitDiagram.TotalResistantEfforts.M
			};

			// The interaction diagram is built only on request and is anchored on the tangent line
			// parallel to the neutral axis taken from the single diagram. Otherwise
			// SlsInteractionDiagram is left unset.
			if (calculateSlsInteractionDiagrams)
			{
				IInteractionDiagramSls slsInteractionDiagram = circularSlsFlexuralService
					.GetInteractionDiagramResultsWithoutIteration(
						slsResultantTorsor,
						slsSingleDiagramResults.SlsStressDiagram.SlsStressDiagramLine.TangentParallelAxisToNeutralAxis,
						includeSlsInversedDiagrams);

				circularResultsSls.SlsInteractionDiagram = slsInteractionDiagram;
			}

			// Crack results exist only in the Permanent situation. The overall SLS validity then
			// also needs Wk ≤ wkMax; for example, Wk = 0.25 mm against 0.30 mm keeps it valid.
			if (slsCrackSideResults is not null)
			{
				circularResultsSls.IsThereSlsCrackSideResults = true;
				circularResultsSls.SlsCrackSideResults = slsCrackSideResults;
				circularResultsSls.IsValid = circularResultsSls.IsValid && slsCrackSideResults.Wk <= wkMax;
			}

			return circularResultsSls;
		}

		/// <summary>
		/// Calcule cBottom moyen : distance entre la fibre inférieure de contrainte maximale
		/// (rayon de la section) et la position moyenne des aciers longitudinaux.
		/// </summary>
		private Length GetAverageCBottom(List<IPositionedBarType> positionedBarItems)
		{
			// Averages the radial coordinates of all bars and subtracts the average from the
			// radius. Example: D = 1.0 m with bars at 0.40, 0.40 and 0.44 m gives an average of
			// about 0.413 m and cBottom ≈ 0.087 m.
			Length sum = Length.Zero;

			foreach (IPositionedBarType positionedBar in positionedBarItems)
				sum += positionedBar.RadialCoordinate;

			// An empty list has no average. The only caller reaches this with at least one bar.
			Length average = sum / positionedBarItems.Count;

			return (_circularSection.Diameter / 2d) - average;
		}

		/// <summary>
		/// Calcule l'ouverture de fissures SLS (Wk) uniquement en combinaison ELS Quasi-Permanente.
		/// Retourne null pour ELS Fréquente.
		/// </summary>
		private ISlsCrackSideResults GetSlsCrackOpeningResults(
			CircularSection circularSection,
			IConcreteDesign concreteDesign,
			ISteelDesign steelDesign,
			AppliedTorsor slsResultantTorsor,
			EnumSlsSituation slsSituation,
			List<IPositionedBarType> positionedLongitudinalBars,
			List<double> availableSectionRatio,
			CircularSlsFlexuralSingleDiagramResults slsSingleDiagramResults)
		{
			// Any situation except Permanent skips the crack computation entirely, and the caller
			// treats null as "no crack result".
			if (slsSituation != EnumSlsSituation.Permanent)
				return null;

			// No bars means zero crack width. This return also keeps GetTensionedBarAnalyse from
			// reading an empty bar list.
			if (positionedLongitudinalBars.Count == 0)
			{
				return new SlsCrackSideResults { Wk = Length.Zero };
			}

			// The circle is passed to the rectangular crack service as a pseudo-rectangle of depth
			// D and width 0.6 D, e.g. 1.0 m by 0.6 m.
			IRectangularSectionGeometry circularWithPseudoRectangularSectionGeometry = new RectangularSectionGeometry
			{
				Thickness = circularSection.Diameter,
				Width = 0.6 * circularSection.Diameter
			};

			// The same concrete and steel design objects fill both the ULS and the SLS slots.
			IDesignMaterials designMaterials = new DesignMaterials
			{
				ConcreteDesignUls = concreteDesign,
				SteelDesignUls = steelDesign,
				ConcreteDesignSls = concreteDesign,
				SteelDesignSls = steelDesign
			};

			// The retained tensioned bars supply the tension area, the cover of the most tensioned
			// bar and the equivalent diameter that the crack service receives.
			BarAnalyseResultsForCrackOpening barAnalyseResults = GetTensionedBarAnalyse(
				positionedLongitudinalBars,
				availableSectionRatio,
				slsSingleDiagramResults.SlsStressDiagram,
				steelDesign.AlphaE);

			// The SLS axial force and resultant moment go into the Uls torsor slot as N and MPos.
			// Dbottom is the cover of the most tensioned bar, and the retained tension area goes
			// in AsLeft.
			SectionCalculationParameters sectionCalculationParameters = new()
			{
				SlsSituation = slsSituation,
				LoadSection = new LoadsSection
				{
					Uls = new Torsor
					{
						N = slsResultantTorsor.N,
						MPos = slsResultantTorsor.Mres
					}
				},
				SteelPositionModule1 = new SteelPositions
				{
					Dbottom = barAnalyseResults.BarStressStatus[barAnalyseResults.MostTensionedBarIndex].Coating
				},
				PracticalSteelSectionsSet = new SteelSectionsSet
				{
					AsLeft = new SteelSection
					{
						Section = barAnalyseResults.TotalSteelTensionArea
					}
				}
			};

			// Only one side is requested, and the right-side check results passed to Calculate
			// below are null.
			FlexuralCalculationSidesToBeCalculated flexuralCalculationSidesToBeCalculated = new(true, false);

			CrackOpeningInputParameters crackOpeningInputParameters = new()
			{
				CrackOpeningRequested = true,
				EquivalentDiametersSet = new EquivalentDiametersSet
				{
					Left = barAnalyseResults.EquivalentDiameter
				}
			};

			// The last two arguments are half the pseudo-rectangle depth, that is the radius, and
			// the diameter in metres.
			SlsCrackService slsCrackService = new(
				sectionCalculationParameters,
				circularWithPseudoRectangularSectionGeometry,
				designMaterials,
				flexuralCalculationSidesToBeCalculated,
				crackOpeningInputParameters,
				circularWithPseudoRectangularSectionGeometry.Thickness / 2,
				circularSection.Diameter.Meters);

			// Left-side flexural check built from the stress diagram. SigmaS1 is the magnitude of
			// the minimum steel stress, and the concrete stresses are read from the stress line at
			// abscissas D and 0.
			ScageBusinessLibrary.Results.Checks.SectionCheckResultsSlsFlexural sectionCheckResultsSlsFlexuraleft = new()
			{
				CompressedHeightNotCracked = slsSingleDiagramResults.SlsStressDiagram.SlsStressDiagramLine.CompressedHeigth,
				SigmaS1 = Pressure.FromMegapascals(
					Math.Abs(slsSingleDiagramResults.SlsStressDiagram.MaterialExtremumStress.Steel.Minimum.Megapascals)),
				BendingStatus = GetBendingStatusFromSlsFlexuralResults(slsSingleDiagramResults.SlsStressDiagram.SlsStressDiagramLine),
				ConcreteTopStress = Pressure.FromMegapascals(
					slsSingleDiagramResults.SlsStressDiagram.SlsStressDiagramLine.GetYFromX(_circularSection.Diameter.Meters)),
				ConcreteBottomStress = Pressure.FromMegapascals(
					slsSingleDiagramResults.SlsStressDiagram.SlsStressDiagramLine.GetYFromX(0))
			};

			ISectionCheckResultsSlsFlexural sectionCheckResultsSlsFlexuralright = null;

			var sectionCheckResults = slsCrackService.Calculate(
				sectionCheckResultsSlsFlexuraleft,
				sectionCheckResultsSlsFlexuralright);

			// Only the Positive member of the check results is returned.
			return sectionCheckResults.Positive;
		}

		/// <summary>
		/// Selects the bars that govern cracking. A bar's stress is alphaE times the stress line at
		/// its distance from the tangent parallel to the neutral axis. A bar is retained when that
		/// stress is negative and the bar lies within coatingMax, or within the radius when there
		/// is no compressed zone.
		/// </summary>
		private BarAnalyseResultsForCrackOpening GetTensionedBarAnalyse(
			List<IPositionedBarType> positionedLongitudinalBars,
			List<double> availableSectionRatio,
			SlsStressDiagram slsStressDiagram,
			double alphaE)
		{
			Length diameter = _circularSection.Diameter;
			Length d = GetD(_circularSection.Diameter, positionedLongitudinalBars, slsStressDiagram, alphaE);
			Length compressedHeight = slsStressDiagram.SlsStressDiagramLine.CompressedHeigth;
			// coatingMax is the smallest of 2.5 (D − d), (D − compressed height)/3 and D/2.
			// Example: D = 1.0 m, d = 0.90 m and a height of 0.30 m give 0.25, 0.233 and 0.50, so
			// 0.233 m.
			Length d1 = 2.5 * (diameter - d);
			Length d2 = (diameter - compressedHeight) / 3;
			Length d3 = diameter / 2;
			Length coatingMax = Length.FromMillimeters(Math.Min(d1.Millimeters, Math.Min(d2.Millimeters, d3.Millimeters)));

			List<BarStressStatus> barStressStatuts = [];
			double sumSquareDiameters = 0;
			double sumDiameters = 0;
			Area totalSteelTensionArea = Area.Zero;
			int mostTensionedBarIndex = 0;
			Pressure maxTraction = Pressure.Zero;

			// A compressed height of zero or less means no compressed zone, and the retention band
			// then widens to the radius.
			bool isNeutralAxisOutOfSection = slsStressDiagram.SlsStressDiagramLine.CompressedHeigth <= Length.Zero;

			for (int i = 0; i < positionedLongitudinalBars.Count; i++)
			{
				IPositionedBarType positionedBar = positionedLongitudinalBars[i];
				Line tangentParallelAxisToNeutralAxis = slsStressDiagram.SlsStressDiagramLine.TangentParallelAxisToNeutralAxis;
				Length distanceFromNeutralAxis = Length.FromMeters(
					tangentParallelAxisToNeutralAxis.GetDistanceFromPoint(positionedBar.X.Meters, positionedBar.Y.Meters, true));

				Pressure barStress = Pressure.FromMegapascals(
					alphaE * slsStressDiagram.SlsStressDiagramLine.GetYFromX(distanceFromNeutralAxis.Meters));

				Length currentCoating = GetCoatingFromBar(positionedBar);

				bool isBarConsidered = isNeutralAxisOutOfSection
					? distanceFromNeutralAxis <= diameter / 2
					: distanceFromNeutralAxis <= coatingMax;

				if (barStress.Megapascals < 0 && isBarConsidered)
				{
					BarStressStatus barStressStatus = new()
					{
						PositionedBar = positionedBar,
						StressStatus = EnumStressStatus.Traction,
						Stress = barStress,
						Coating = currentCoating
					};

					barStressStatuts.Add(barStressStatus);

					// The area is weighted by the ratio at the same index i of the input list,
					// which is why the flattened lists must stay aligned.
					totalSteelTensionArea += availableSectionRatio[i] * positionedBar.BarType.NominalSection;
					sumSquareDiameters += Math.Pow(positionedBar.BarType.NominalDiameter.Meters, 2);
					sumDiameters += positionedBar.BarType.NominalDiameter.Meters;

					// maxTraction starts at zero, so the first retained bar always sets it. The
					// index points into barStressStatuts, not the input list. Example: retained
					// stresses of -120 then -180 MPa give index 1.
					if (barStressStatus.Stress < maxTraction)
					{
						mostTensionedBarIndex = barStressStatuts.Count - 1;
						maxTraction = barStressStatus.Stress;
					}
				}
			}

			// Equivalent diameter = Σφ² / Σφ over the retained bars. Example: φ 0.025 and 0.032 m
			// give (0.000625 + 0.001024) / 0.057 ≈ 0.0289 m.
			// Without any retained bar there is no diameter: zero (UnitsNet 5 takes no NaN).
			Length equivalentDiameter = Length.FromMeters(sumDiameters > 0 ? sumSquareDiameters / sumDiameters : 0);

			// Any retained tension area returns the real analysis. Otherwise the fallback below
			// reports the first bar, in compression, with zero area.
			if (totalSteelTensionArea > Area.Zero)
				return new BarAnalyseResultsForCrackOpening
				{
					BarStressStatus = barStressStatuts,
					MostTensionedBarIndex = mostTensionedBarIndex,
					EquivalentDiameter = equivalentDiameter,
					TotalSteelTensionArea = totalSteelTensionArea
				};

			// Index 0 exists because GetSlsCrackOpeningResults returns early on an empty bar list.
			// MostTensionedBarIndex stays 0, which is valid for this one-entry list.
			IPositionedBarType currentBar = positionedLongitudinalBars[0];
			Line tangentParallelAxisToNeutralAxis2 = slsStressDiagram.SlsStressDiagramLine.TangentParallelAxisToNeutralAxis;
			Length distanceFromNeutralAxis2 = Length.FromMeters(
				tangentParallelAxisToNeutralAxis2.GetDistanceFromPoint(currentBar.X.Meters, currentBar.Y.Meters, true));

			return new BarAnalyseResultsForCrackOpening
			{
				BarStressStatus =
				[
					new BarStressStatus
					{
						PositionedBar = currentBar,
						Coating = GetCoatingFromBar(currentBar),
						Stress = Pressure.FromMegapascals(
							alphaE * slsStressDiagram.SlsStressDiagramLine.GetYFromX(distanceFromNeutralAxis2.Meters)),
						StressStatus = EnumStressStatus.Compression
					}
				],
				MostTensionedBarIndex = mostTensionedBarIndex,
				EquivalentDiameter = equivalentDiameter,
				TotalSteelTensionArea = totalSteelTensionArea
			};
		}

		/// <summary>
		/// Calcule d, la distance des aciers de renfort extérieurs à la section efficace (aciers en traction ou du côté minimal de contrainte).
		/// </summary>
		private Length GetD(
			Length diameter,
			List<IPositionedBarType> positionedLongitudinalBars,
			SlsStressDiagram slsStressDiagram,
			double alphaE)
		{
			// Zero marks "not set yet" for both minima, so the first bar, or any bar while a value
			// is still zero, replaces it.
			Length externalTraction = Length.Zero;
			Length minDistance = Length.Zero;

			for (int i = 0; i < positionedLongitudinalBars.Count; i++)
			{
				IPositionedBarType positionedBar = positionedLongitudinalBars[i];
				Length barDistanceFromNeutralAxis = Length.FromMeters(
					slsStressDiagram.SlsStressDiagramLine.TangentParallelAxisToNeutralAxis.GetDistanceFromPoint(
						positionedBar.X.Meters, positionedBar.Y.Meters, true));

				Pressure barStress = Pressure.FromMegapascals(
					alphaE * slsStressDiagram.SlsStressDiagramLine.GetYFromX(barDistanceFromNeutralAxis.Meters));

				if (minDistance.Meters == 0 || barDistanceFromNeutralAxis < minDistance)
					minDistance = barDistanceFromNeutralAxis;

				if (barStress.Megapascals < 0)
				{
					if (externalTraction.Meters == 0 || barDistanceFromNeutralAxis < externalTraction)
						externalTraction = barDistanceFromNeutralAxis;
				}
			}

			// Uses the closest tensioned bar and falls back to the closest bar of all when none is
			// tensioned. Example: D = 1.0 m with the nearest tensioned bar at 0.08 m gives 0.92 m.
			Length finalExternalTraction = externalTraction.Meters > 0 ? externalTraction : minDistance;
			return diameter - finalExternalTraction;
		}

		private Length GetCoatingFromBar(IPositionedBarType currentBar)
		{
			// Cover is the radius minus the bar's distance from the section centre. Example:
			// radius 0.5 m and a bar at (0.30, 0.35) m, about 0.461 m from the centre, give about
			// 0.039 m.
			Length distanceFromCenterSection = GetDistanceFromCenterSection(currentBar.X.Meters, currentBar.Y.Meters);
			return (_circularSection.Diameter / 2d) - distanceFromCenterSection;
		}

		private Length GetDistanceFromCenterSection(double x, double y)
		{
			return Length.FromMeters(Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2)));
		}

		private EnumCompoundBendingStatus GetBendingStatusFromSlsFlexuralResults(SlsStressDiagramLine slsStressDiagramLine)
		{
			// Tests run in order and the first match wins: axial-only tension, then zero
			// compressed height with N ≤ 0, then full compressed height with N > 0, else mixed.
			// The height comparisons are exact, so a height merely near 0 or D falls to the mixed
			// status.
			IAppliedTorsor externalTorsor = slsStressDiagramLine.AppliedTorsor;

			if (externalTorsor.FlexionMode == EnumFlexionMode.N && externalTorsor.N.Meganewtons < 0)
				return EnumCompoundBendingStatus.BendingTraction_N;

			if (externalTorsor.N.Meganewtons <= 0 && object.Equals(slsStressDiagramLine.CompressedHeigth.Meters, 0d))
				return EnumCompoundBendingStatus.BendingTraction_Mx;

			if (externalTorsor.N.Meganewtons > 0 && object.Equals(slsStressDiagramLine.CompressedHeigth.Meters, _circularSection.Diameter.Meters))
				return EnumCompoundBendingStatus.BendingCompression_Mx;

			return EnumCompoundBendingStatus.BendingTraction_And_Compression_Mx;
		}

		private Length GetLowerLevel(CircularSlsFlexuralSingleDiagramResults slsSingleDiagramResults, Pressure lowerStress, Length radius)
		{
			// GetXFromY inverts the stress line, and subtracting the radius shifts the abscissa so
			// that D/2 maps to zero.
			return Length.FromMeters(slsSingleDiagramResults.SlsStressDiagram.SlsStressDiagramLine.GetXFromY(lowerStress.Megapascals)) - radius;
		}

		private Pressure GetLowerStress(CircularSlsFlexuralSingleDiagramResults slsSingleDiagramResults)
		{
			// A negative minimum concrete stress is reported as zero.
			return Pressure.FromMegapascals(
				Math.Max(0, slsSingleDiagramResults.SlsStressDiagram.MaterialExtremumStress.Concrete.Minimum.Megapascals));
		}

		private void GetPositionedBarItems(
			List<ICircularLongitudinalBar> availableCircularLongitudinalBar,
			List<List<double>> availableSectionRatio,
			out List<IPositionedBarType> positionedBarItems,
			out List<double> resultingAvailableSectionRatio)
		{
			// Group i appends its bar items and the ratio list at the same index, in order, so
			// both outputs grow in step. availableSectionRatio needs one ratio list per bar group,
			// each as long as that group's bars.
			positionedBarItems = [];
			resultingAvailableSectionRatio = [];

			for (int i = 0; i < availableCircularLongitudinalBar.Count; i++)
			{
				positionedBarItems.AddRange(availableCircularLongitudinalBar[i].BarItems);
				resultingAvailableSectionRatio.AddRange(availableSectionRatio[i]);
			}
		}

		/// <summary>
		/// Calcule les résultats ELU en cisaillement : VRdc, VRdMax, ratios As_trans min/réel
		/// et taux de mobilisation.
		/// </summary>
		public IShearResultsUls GetShearResults(
			CircularSection circularSection,
			IConcreteDesign concreteDesign,
			ISteelDesign steelDesign,
			AppliedTorsor ulsResultantTorsor,
			NeutralAxis neutralAxis,
			EnumUlsSituation ulsSituation,
			Length cBottom,
			ICircularSteelReinforcementDescription steelReinforcement,
			List<ICircularTransversalZone> circularTransversalZone)
		{
			// One status per bar in input order, so index i still matches the ratio list used by
			// GetAsl.
			List<ReinforcementFlexuralStatus> reinforcementFlexuralStatus = GetReinforcementFlexuralStatus(
				neutralAxis, steelReinforcement.PositionedBars);

			Length bottomSteelPositionFromTop = GetBottomSteelPositionFromTop(circularSection.Diameter, reinforcementFlexuralStatus);

			// Calcul de coefCantonnage : 60% du diamètre pour la surface tendue théorique
			double coefCantonnage = 0.6;

			// The bottom and top areas differ only in which end of the shear direction the band is
			// measured from.
			Area asl = GetAsl(
				reinforcementFlexuralStatus, steelReinforcement.AvailableSectionRatio,
				ulsResultantTorsor, circularSection.Diameter, coefCantonnage, EnumTopBottom.Bottom);

			Area asl2 = GetAsl(
				reinforcementFlexuralStatus, steelReinforcement.AvailableSectionRatio,
				ulsResultantTorsor, circularSection.Diameter, coefCantonnage, EnumTopBottom.Top);

			// Provided transverse area per metre, summed over zones. It feeds both the shear input
			// and the reinforcement check below.
			Area asTransPractical = GetAsTransPractical(circularTransversalZone);

			ISectionCalculationParameters inputParameters = GetUlsDesignParameters(
				ulsResultantTorsor.Vres, ulsResultantTorsor.N, ulsSituation, asTransPractical, cBottom);

			// Same 0.6 D pseudo-rectangle as the crack check, through coefCantonnage.
			IRectangularSectionGeometry circularWithPseudoRectangularSectionGeometry = new RectangularSectionGeometry
			{
				Thickness = circularSection.Diameter,
				Width = coefCantonnage * circularSection.Diameter
			};

			UlsShearService ulsShearService = new(
				asl,
				asl2,
				bottomSteelPositionFromTop,
				inputParameters,
				circularWithPseudoRectangularSectionGeometry,
				steelDesign,
				concreteDesign);

			// Resistances, cot θ and areas are read from the service only after Calculate.
			ulsShearService.Calculate();

			// Both checks are strict. Example: VEd = -0.6 MN against VRdMax = 0.8 MN passes by
			// magnitude, while 3 cm²/m needed against 3 cm²/m provided fails.
			bool isValidShearEffort = Math.Abs(ulsResultantTorsor.Vres.Kilonewtons) < Math.Abs(ulsShearService.VRdMax.Kilonewtons);
			bool isValidShearReinforcementArea = ulsShearService.AsTransPerMeter < asTransPractical;

			// The rate divides the larger of the minimum and needed areas by the provided one.
			// Example: max(2, 3) over 5 cm² gives 60. With no transverse steel the rate is set to
			// 200.
			double mobilizationRate = asTransPractical.SquareMeters != 0
				? 100 * Area.FromSquareMeters(Math.Max(ulsShearService.AstransMin.SquareMeters, ulsShearService.AsTransPerMeter.SquareMeters)) / asTransPractical
				: 200;

			return new ShearResultsUls
			{
				VRdc = ulsShearService.VRdc,
				VRdMax = ulsShearService.VRdMax,
				VEd = ulsResultantTorsor.Vres,
				IsValidShearEffort = isValidShearEffort,
				CotTheta = ulsShearService.CotTheta,
				AsTransMin = ulsShearService.AstransMin,
				AsTransNeeded = Area.FromSquareMeters(Math.Max(ulsShearService.AsTransPerMeter.SquareMeters, ulsShearService.AstransMin.SquareMeters)),
				AsTransAvailable = asTransPractical,
				IsValidShearReinforcementArea = isValidShearReinforcementArea,
				MobilizationRateOfShearStrength = mobilizationRate,
				IsValid = isValidShearEffort && isValidShearReinforcementArea
			};
		}

		/// <summary>
		/// Analyse le statut flexionnel de chaque barre d'acier par rapport à l'axe neutre
		/// (traction ou compression).
		/// </summary>
		private List<ReinforcementFlexuralStatus> GetReinforcementFlexuralStatus(
			NeutralAxis neutralAxis,
			List<IPositionedBarType> positionedBars)
		{
			List<ReinforcementFlexuralStatus> reinforcementFlexuralStatuts = [];

			for (var i = 0; i < positionedBars.Count; i++)
			{
				IPositionedBarType currentBar = positionedBars[i];
				Point2D aPoint = new(currentBar.X, currentBar.Y);

				Length distanceToNeutalAxis = neutralAxis.GetDistanceFromPoint(aPoint);
				var pointStatus = neutralAxis.GetPointStatus(aPoint);

				ReinforcementFlexuralStatus reinforcementFlexuralStatus = new()
				{
					PositionedBarType = currentBar,
					DistanceToNeutralAxis = distanceToNeutalAxis,
					TensionalStatus = pointStatus
				};

				reinforcementFlexuralStatuts.Add(reinforcementFlexuralStatus);
			}

			return reinforcementFlexuralStatuts;
		}

		/// <summary>
		/// Retourne la position depuis le TOP de la fibre neutre jusqu'à l'acier tendu le plus bas.
		/// Si aucun acier en traction : retourne 0.9 * diamètre par défaut.
		/// </summary>
		private Length GetBottomSteelPositionFromTop(
			Length circularSectionDiameter,
			List<ReinforcementFlexuralStatus> reinforcementFlexuralStatus)
		{
			// Only tensioned bars count. The one farthest from the neutral axis wins, and its
			// radial coordinate plus the radius is returned. Example: D = 1.0 m with the farthest
			// tensioned bar at 0.42 m gives 0.92 m. A winning bar with a radial coordinate of
			// exactly zero also takes the 0.9 D path.
			double distanceUntilFibreNeutre = 0;
			double distanceFromAxeNeutreMax = 0;

			for (int i = 0; i < reinforcementFlexuralStatus.Count; i++)
			{
				ReinforcementFlexuralStatus currentReinforcement = reinforcementFlexuralStatus[i];

				if (currentReinforcement.TensionalStatus != EnumStressStatus.Traction)
					continue;

				if (distanceFromAxeNeutreMax < Math.Abs(currentReinforcement.DistanceToNeutralAxis.Meters))
				{
					distanceFromAxeNeutreMax = Math.Abs(currentReinforcement.DistanceToNeutralAxis.Meters);
					distanceUntilFibreNeutre = currentReinforcement.PositionedBarType.RadialCoordinate.Meters;
				}
			}

			if (distanceUntilFibreNeutre != 0)
			{
				return Length.FromMeters(distanceUntilFibreNeutre + (circularSectionDiameter.Meters / 2));
			}

			// Fallback : pas d'acier en traction identifié (ex : N = 0 et M = 0)
			return 0.9 * circularSectionDiameter;
		}

		/// <summary>
		/// Calcule la surface totale des aciers transversaux en zone circulaire (σ Aⁱˢᵗ / si_trans).
		/// Chaque anneau contient numberOfBars barres espacées de spacing.
		/// </summary>
		private Area GetAsTransPractical(List<ICircularTransversalZone> circularTransversalZone)
		{
			// Each zone adds NumberOfBars × 2 × bar section / spacing. Example: 1 bar of 1.13 cm²
			// at 0.20 m gives 11.3 cm² per metre. An empty zone list gives zero, which
			// GetShearResults turns into a rate of 200.
			Area asTransPractical = Area.Zero;

			for (int i = 0; i < circularTransversalZone.Count; i++)
			{
				ICircularTransversalZone currentZone = circularTransversalZone[i];
				Area atTrans = Area.FromSquareMeters(
					currentZone.NumberOfBars * 2 * currentZone.Ring.BarType.NominalSection.SquareMeters / currentZone.Spacing.Meters);

				asTransPractical += atTrans;
			}

			return asTransPractical;
		}

		/// <summary>
		/// Calcule A_sl, la surface d'acier de flexion dans la zone tendue + 1 espacement
		/// (référence CEB-FIP 1978, figure 3.6 page 24).
		/// Une barre est incluse si elle est côté tension ET dans la bande équivalente à partir de la fibre neutre.
		/// </summary>
		private Area GetAsl(
			List<ReinforcementFlexuralStatus> reinforcementFlexuralStatus,
			List<double> availableSectionRatio,
			AppliedTorsor ulsResultantTorsor,
			Length diameter,
			double coeff,
			EnumTopBottom enumTopBottom)
		{
			// Slope of the shear direction, Vy/Vx. With Vx exactly zero the slope becomes +∞.
			double pseudoTangent = !object.Equals(ulsResultantTorsor.Vx.Meganewtons, 0d)
				? ulsResultantTorsor.Vy / ulsResultantTorsor.Vx
				: double.PositiveInfinity;

			Line axisDirectionOfShear = new(pseudoTangent, 0);

			// Atan2 gives the shear angle over the full circle, and Bottom adds π to take the
			// opposite edge. Example: Vx = 0 and Vy = 0.5 MN give π/2, so Top uses (0, R) and
			// Bottom uses (0, −R).
			double arctan = Math.Atan2(ulsResultantTorsor.Vy.Meganewtons, ulsResultantTorsor.Vx.Meganewtons);

			if (enumTopBottom == EnumTopBottom.Bottom)
				arctan += Math.PI;

			Point2D pointOfIntersection = new(
				((diameter / 2d) * Math.Cos(arctan)),
				((diameter / 2d) * Math.Sin(arctan)));

			// The perpendicular through that edge point has slope −1/slope, or infinite slope when
			// the shear slope is zero. In that case the intercept is unused and the distance
			// becomes |x − xP|.
			double barrePerpendicularTangent = !object.Equals(pseudoTangent, 0d)
				? (-1 / pseudoTangent)
				: double.PositiveInfinity;

			double barreOrdinate0 = !double.IsPositiveInfinity(barrePerpendicularTangent)
				? pointOfIntersection.Y.Meters - (barrePerpendicularTangent * pointOfIntersection.X.Meters)
				: double.PositiveInfinity;

			Line perpendicularLine = new(barrePerpendicularTangent, barreOrdinate0);
			Area asl = Area.Zero;

			for (var i = 0; i < reinforcementFlexuralStatus.Count; i++)
			{
				ReinforcementFlexuralStatus currentReinforcement = reinforcementFlexuralStatus[i];

				double distanceToAxial = axisDirectionOfShear.GetDistanceFromPoint(
					currentReinforcement.PositionedBarType.X.Meters,
					currentReinforcement.PositionedBarType.Y.Meters,
					true);

				double distanceAtPointOfIntersection = !double.IsPositiveInfinity(barrePerpendicularTangent)
					? perpendicularLine.GetDistanceFromPoint(
						currentReinforcement.PositionedBarType.X.Meters,
						currentReinforcement.PositionedBarType.Y.Meters,
						true)
					: Math.Abs(currentReinforcement.PositionedBarType.X.Meters - pointOfIntersection.X.Meters);

				// A bar's ratio-weighted area counts when its distance to the shear axis is at
				// most coeff·D/2 and its distance to the perpendicular is below D/2. Example: D =
				// 1.0 m with coeff 0.6 gives limits of 0.30 m and 0.50 m.
				Area asltmp = (distanceToAxial <= coeff / 2d * diameter.Meters &&
					distanceAtPointOfIntersection < diameter.Meters / 2d)
					? availableSectionRatio[i] * currentReinforcement.PositionedBarType.BarType.NominalSection
					: Area.Zero;

				asl += asltmp;
			}

			return asl;
		}

		private ISectionCalculationParameters GetUlsDesignParameters(
			Force vres,
			Force n,
			EnumUlsSituation ulsSituation,
			Area asTransPractical,
			Length cBottom)
		{
			// Fills the situation, N, V, the provided transverse area and Dbottom = cBottom. Other
			// parameters keep their defaults.
			SectionCalculationParameters sectionCalculationParameters = new()
			{
				UlsSituation = ulsSituation,
				LoadSection = new LoadsSection
				{
					Uls = new Torsor
					{
						N = n,
						V = vres
					}
				},
				PracticalSteelSectionsSet = new SteelSectionsSet
				{
					AsTrans = new SteelSection
					{
						Section = asTransPractical
					}
				},
				SteelPositionModule1 = new SteelPositions
				{
					Dbottom = cBottom
				}
			};

			return sectionCalculationParameters;
		}

		private CircularUlsFlexuralResults GetUlsFlexuralResults(
			IConcreteDesign concreteDesign,
			ISteelDesign steelDesign,
			CircularSection circularSection,
			EnumUlsSituation ulsSituation,
			AppliedTorsor resultantTorsor,
			List<IPositionedBarType> positionedBarItems,
			List<double> availableSectionRatio,
			bool includeInversedDiagrams)
		{
			// A fresh reinforcement description is built from the same aligned bar and ratio
			// lists.
			CircularUlsFlexuralInput circularUlsFlexuralInput = new()
			{
				ConcreteDesign = concreteDesign,
				SteelDesign = steelDesign,
				CircularSection = circularSection,
				UlsSituation = ulsSituation,
				UlsResultantTorsor = resultantTorsor,
				SteelReinforcement = new CircularSteelReinforcementDescription(positionedBarItems, availableSectionRatio),
				IncludeInversedDiagrams = includeInversedDiagrams
			};

			CircularUlsFlexuralService circularUlsFlexuralService = new();
			return circularUlsFlexuralService.GetCircularUlsFlexuralResults(circularUlsFlexuralInput);
		}

		/// <summary>
		/// Interpole linéairement entre deux points caractéristiques du diagramme d'interaction
		/// pour obtenir le moment de résistance M à l'effort normal N donné.
		/// La région cible dépend de N.
		/// </summary>
		/// <returns>Moment de résistance en MN.m</returns>
		private Torque GetAllowableBending(Force n, IInteractionDiagramUls ulsInteractionDiagram)
		{
			Torque torque = Torque.Zero;
			// The region index from GetTargetRegion selects the positive interaction branch to
			// scan.
			int targetRegionIndice = (int)GetTargetRegion(n, ulsInteractionDiagram);

			for (int i = 0; i < ulsInteractionDiagram.UlsPositiveInteractionDiagram[targetRegionIndice].Points.Count - 1; i++)
			{
				IResistantResultantTorsor targetPoint1 = ulsInteractionDiagram.UlsPositiveInteractionDiagram[targetRegionIndice].Points[i];
				IResistantResultantTorsor targetPoint2 = ulsInteractionDiagram.UlsPositiveInteractionDiagram[targetRegionIndice].Points[i + 1];

				// The product is positive only when n lies strictly between the two points' N
				// values, in either order. Example: points at N = 1.0 and 2.0 MN with M = 0.6 and
				// 0.4 MN·m and n = 1.5 MN give 0.5 MN·m. When no segment matches, zero is
				// returned.
				if ((targetPoint2.N.Meganewtons - n.Meganewtons) * (n.Meganewtons - targetPoint1.N.Meganewtons) > 0)
				{
					torque = Torque.FromMeganewtonMeters(CalculationTools2D.GetInterpolatedValue(
						n.Meganewtons,
						targetPoint1.N.Meganewtons,
						targetPoint1.M.MeganewtonMeters,
						targetPoint2.N.Meganewtons,
						targetPoint2.M.MeganewtonMeters));

					break;
				}
			}

			return torque;
		}

		/// <summary>
		/// Détermine la région du diagramme d'interaction contenant l'effort normal N.
		/// </summary>
		private EnumRegion GetTargetRegion(Force n, IInteractionDiagramUls ulsInteractionDiagram)
		{
			// Region1 is the default when no segment brackets n. The inclusive test accepts n
			// equal to a segment end, and the first match wins. Its index is cast to EnumRegion,
			// so the region order must match the segment order.
			EnumRegion region = EnumRegion.Region1;

			for (int i = 0; i < ulsInteractionDiagram.UlsPositiveInteractionDiagram.Count; i++)
			{
				IInteractionDiagramSegment current = ulsInteractionDiagram.UlsPositiveInteractionDiagram[i];

				if ((current.Points.Last().N.Meganewtons - n.Meganewtons) * (n.Meganewtons - current.Points[0].N.Meganewtons) >= 0)
				{
					region = (EnumRegion)i;
					break;
				}
			}

			return region;
		}

		/// <summary>
		/// Détermine le mode de flexion selon les composantes non nulles de l'effort appliqué.
		/// </summary>
		private EnumFlexionMode GetFlexionMode(Force n, Torque mx, Torque my)
		{
			// A component counts as present unless it is exactly 0. The seven non-empty
			// combinations map to modes, and all-zero gives Empty. Example: N = 0, Mx = 0.3 and My
			// = 0 give Mx.
			if (!object.Equals(n.Meganewtons, 0d) && !object.Equals(mx.MeganewtonMeters, 0d) && !object.Equals(my.MeganewtonMeters, 0d))
				return EnumFlexionMode.NMxMy;

			if (!object.Equals(n.Meganewtons, 0d) && !object.Equals(mx.MeganewtonMeters, 0d) && object.Equals(my.MeganewtonMeters, 0d))
				return EnumFlexionMode.NMx;

			if (!object.Equals(n.Meganewtons, 0d) && object.Equals(mx.MeganewtonMeters, 0d) && !object.Equals(my.MeganewtonMeters, 0d))
				return EnumFlexionMode.NMy;

			if (!object.Equals(n.Meganewtons, 0d) && object.Equals(mx.MeganewtonMeters, 0d) && object.Equals(my.MeganewtonMeters, 0d))
				return EnumFlexionMode.N;

			if (object.Equals(n.Meganewtons, 0d) && !object.Equals(mx.MeganewtonMeters, 0d) && !object.Equals(my.MeganewtonMeters, 0d))
				return EnumFlexionMode.MxMy;

			if (object.Equals(n.Meganewtons, 0d) && !object.Equals(mx.MeganewtonMeters, 0d) && object.Equals(my.MeganewtonMeters, 0d))
				return EnumFlexionMode.Mx;

			if (object.Equals(n.Meganewtons, 0d) && object.Equals(mx.MeganewtonMeters, 0d) && !object.Equals(my.MeganewtonMeters, 0d))
				return EnumFlexionMode.My;

			return EnumFlexionMode.Empty;
		}
	}
}
