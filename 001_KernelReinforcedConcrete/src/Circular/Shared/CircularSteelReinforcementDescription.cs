/*
 * Holds a circular section's reinforcement in one of two forms and derives its total steel area
 * once, in the constructor. The discrete form keeps positioned bars with a matching list of usable
 * fractions. The continuous form keeps a ring at a cover from the edge with a steel ratio, and
 * spreads that ratio's area evenly along the ring.
 */
using ScageBusinessLibrary.CircularCage;
using UnitsNet;

namespace KernelReinforcedConcrete.Circular.Shared {
/// <summary>
/// This record is just fot the express purpose of storing the input data, coming from different sources, in a common way.
/// </summary>
public class CircularSteelReinforcementDescription : ICircularSteelReinforcementDescription {
	/// <summary>
	/// discrete reinforcement
	/// </summary>
	public CircularSteelReinforcementDescription(List<IPositionedBarType> positionedBars,
		List<double> availableSectionRatio) {
		// Must be set before GetSteelArea, which switches on it; the zero length passed there is
		// unused in the discrete branch.
		SteelReinforcementDistribution = EnumCircularSteelReinforcementDistribution.Discrete;
		PositionedBars = positionedBars;
		AvailableSectionRatio = availableSectionRatio;
		SteelTotalArea = GetSteelArea(Length.Zero);
	}

	/// <summary>
	/// continuous reinforcement
	/// </summary>
	public CircularSteelReinforcementDescription(Length steelPositionFromCircularSectionEdge,
		double steelRatio,
		Length circularSectionDiameter) {
		SteelReinforcementDistribution = EnumCircularSteelReinforcementDistribution.Continuous;
		ContinuousSteelPositionFromSectionEdge = steelPositionFromCircularSectionEdge;
		// Ring radius is half the diameter minus the cover, so the cover must stay under D/2 for
		// the radius to be positive.
		ContinuousSteelPositionFromCenter = circularSectionDiameter / 2 - ContinuousSteelPositionFromSectionEdge;
		ContinuousSteelRatio = steelRatio;
		// Example: D = 1 m, cover 0.05 m and ratio 0.01 give 0.007854 m² of steel over a 2.827 m
		// ring, about 0.002778 m² per metre.
		ContinuousSteelLinearDensity = GetSteelLinearDensity(circularSectionDiameter, ContinuousSteelRatio, ContinuousSteelPositionFromCenter);
		SteelTotalArea = GetSteelArea(circularSectionDiameter);
	}

	public EnumCircularSteelReinforcementDistribution SteelReinforcementDistribution {
		get;
		set;
	}

	/// <summary>
	/// discrete reinforcement
	/// </summary>
	public List<IPositionedBarType> PositionedBars {
		get;
		set;
	}
	public List<double> AvailableSectionRatio {
		get;
		set;
	}

	/// <summary>
	/// continuous reinforcement
	/// </summary>
	public Length ContinuousSteelPositionFromSectionEdge {
		get;
		set;
	}
	public double ContinuousSteelRatio {
		get;
		set;
	}
	public Area ContinuousSteelLinearDensity {
		get;
		set;
	}

	private Area GetSteelLinearDensity(Length circularSectionDiameter, double steelRatio,
		Length steelPositionFromCenter) {
		var sectionArea = Area.FromSquareMeters(Math.PI * Math.Pow(circularSectionDiameter.Meters, 2) / 4);
		var providedSteelArea = steelRatio * sectionArea;
		var steelLength = 2 * Math.PI * steelPositionFromCenter.Meters;
		return providedSteelArea / steelLength;
	}

	/// <summary>
	/// Computed only in the constructors; setting the inputs later leaves this value unchanged.
	/// </summary>
	public Area SteelTotalArea {
		get;
		set;
	}

	private Area GetSteelArea(Length circularSectionDiameter) {
		var output = Area.Zero;
		switch(SteelReinforcementDistribution) {
		case EnumCircularSteelReinforcementDistribution.Discrete:
			// AvailableSectionRatio is read at the same index, so it needs at least as many
			// entries as PositionedBars; each bar adds its nominal section times its ratio.
			for(int i = 0; i < PositionedBars.Count; i++) {
				var reinforcementSlot = PositionedBars[i];
				var availability = AvailableSectionRatio[i];
				output = output + availability * reinforcementSlot.BarType.NominalSection;
			}
			break;

		case EnumCircularSteelReinforcementDistribution.Continuous:
			var sectionArea = Area.FromSquareMeters(Math.PI * Math.Pow(circularSectionDiameter.Meters, 2) / 4);
			output = ContinuousSteelRatio * sectionArea;
			break;
		}

		return output;
	}

	public Length ContinuousSteelPositionFromCenter {
		get;
		set;
	}
}
}
