using System;
using System.Linq;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.SheetPileInputData;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using Unity;

namespace ScageBusinessLibrary
{
	/// <summary>
	/// One case of a project: section, materials, phases and envelopes, the rectangular and the
	/// circular cage (both built on the section geometry of the calculation parameters), the
	/// section calculator, the pile preliminary design and the sheet pile wall.
	/// </summary>
	public class ScageProject : IScageProject
	{
		/// <summary>
		/// Default SLS steel stress limit, k3 fyk with k3 = 0.8 (EN 1992-1-1 7.2 (5)).
		/// </summary>
		private const double DefaultSlsSteelStressRatio = 0.8;

		/// <summary>
		/// Default maximal crack width, 0.3 mm (EN 1992-1-1 Table 7.1N).
		/// </summary>
		private static readonly Length DefaultWkMax = Length.FromMillimeters(0.3);

		[InjectionConstructor]
		public ScageProject(ICalculationParameters calculationParameters, IPhasage phasage, IWallMaterial wallMaterial,
			IReinforcedConcreteCalculator crossSectionsCalculator, ICircularPreliminaryDesign circularPreliminaryDesign)
		{
			CalculationParameters = calculationParameters;
			Phasage = phasage;
			WallMaterial = wallMaterial;
			CrossSectionsCalculator = crossSectionsCalculator;
			CircularPreliminaryDesign = circularPreliminaryDesign;
			Cage = new RectangularCage.RectangularCage(calculationParameters.RectangularSectionGeometry);
			CircularCage = new CircularCage.CircularCage(calculationParameters.CircularSectionGeometry);
			SheetPileWall = new SheetPileWall(new SheetPileGeometry(), new SheetPilePartialFactors(), new SheetPileReductionFactors(),
				new SheetPileCorrosion(), new SheetPileActions(), new SheetPileChecks());
		}

		public ICalculationParameters CalculationParameters { get; }

		public IPhasage Phasage { get; }

		public IWallMaterial WallMaterial { get; }

		public IRectangularCage Cage { get; set; }

		public ICircularCage CircularCage { get; set; }

		public IReinforcedConcreteCalculator CrossSectionsCalculator { get; }

		public ICircularPreliminaryDesign CircularPreliminaryDesign { get; set; }

		public EnumWorkWidth WorkWidth { get; set; } = EnumWorkWidth.Cage;

		public bool HasPhases => Phasage?.Phases != null && Phasage.Phases.Count > 0;

		public bool NeedWallValidation { get; set; }

		public SheetPileWall SheetPileWall { get; }

		/// <summary>
		/// Length the imported loads (given per metre of wall) are multiplied by: the pile spacing
		/// of the source for a circular section, the cage width for a rectangular section worked
		/// on the cage width, none (1 m) per unit length. An unusable width or spacing
		/// (unset, zero or negative) gives zero, since UnitsNet 5 takes no NaN.
		/// </summary>
		/// <param name="isMultiplicatorUsed">whether a width or a spacing is applied</param>
		public Length GetMultiplicator(IPhaseSource phaseSource, out bool isMultiplicatorUsed)
		{
			Length multiplicator;
			if (CalculationParameters.SectionType == WallSectionType.Circular)
			{
				isMultiplicatorUsed = true;
				multiplicator = phaseSource.PileSpacing;
			}
			else if (WorkWidth == EnumWorkWidth.Cage)
			{
				isMultiplicatorUsed = true;
				multiplicator = CalculationParameters.RectangularSectionGeometry.Width;
			}
			else
			{
				isMultiplicatorUsed = false;
				return Length.FromMeters(1);
			}

			return multiplicator.Meters <= 0 ? Length.Zero : multiplicator;
		}

		/// <summary>
		/// Gives an envelope without SLS limits one zone, from the highest level of its phases
		/// down, with the default steel stress limit and crack width.
		/// </summary>
		public void AddSlsSigmaLineWithDefaultValue(IEnvelope envelope)
		{
			if (envelope.SigmaSlsZones.Count > 0)
			{
				return;
			}

			var levels = Phasage.GetPhasesForEnvelope(envelope)
				.SelectMany(x => (x.LoadsSection?.Select(l => l.Level) ?? Enumerable.Empty<Length>())
					.Concat(x.CircularLoadsSection?.Select(l => l.Level) ?? Enumerable.Empty<Length>()))
				.ToList();
			var sigmaSls = DefaultSlsSteelStressRatio * WallMaterial.Steel.Fyk;
			envelope.SigmaSlsZones.Add(new SigmaSlsZone
			{
				Level = levels.Count == 0 ? Length.Zero : levels.Max(),
				SigmaSls = sigmaSls,
				SigmaSlsLeft = sigmaSls,
				SigmaSlsRight = sigmaSls,
				WkMax = DefaultWkMax,
				WkMaxLeft = DefaultWkMax,
				WkMaxRight = DefaultWkMax
			});
		}
	}
}
