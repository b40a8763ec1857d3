/*
 * Integrates the stress in a thin continuous steel ring of radius r in a circular section, where
 * the stress varies linearly with r·cos θ and is scaled by alphaE. Each public method evaluates a
 * private antiderivative at the end and start angles, subtracts, and doubles the result for the
 * two symmetric halves. Forces are returned in meganewtons and moments in meganewton-metres about
 * the centre.
 */
using UnitsNet;

namespace KernelReinforcedConcrete.Circular.Shared {
public class CircularContinuousSteelReinforcementEffortsSlsCalculator {
	/// <summary>
	/// Example: from 0 to π the slope term cancels (sin π = sin 0 = 0), leaving
	/// 2·π·alphaE·ρ·r·ordinate, which is the ordinate times alphaE times the whole ring's steel.
	/// </summary>
	public Force NsTriangularStressBlock(Length steelRadiusPosition, Area steelLinearDensity,
		double alphaE, double stressDiagramSlope, Pressure stressDiagramOrdinateAtOrigine,
		Angle angleStart, Angle angleEnd) {
		return Force.FromMeganewtons(2d * alphaE * steelLinearDensity.SquareMeters * steelRadiusPosition.Meters *
			(Ns1TriangularPrimitive(steelRadiusPosition, stressDiagramSlope, stressDiagramOrdinateAtOrigine, angleEnd)
				.Meters -
				Ns1TriangularPrimitive(steelRadiusPosition, stressDiagramSlope, stressDiagramOrdinateAtOrigine, angleStart)
					.Meters));
	}

	/// <summary>
	/// Antiderivative of slope·r·cos θ + ordinate; the Length only carries the number, which is
	/// read back as Meters.
	/// </summary>
	private Length Ns1TriangularPrimitive(Length steelRadiusPosition, double stressDiagramSlope,
		Pressure stressDiagramOrdinateAtOrigine, Angle angle) {
		return Length.FromMeters(stressDiagramSlope * steelRadiusPosition.Meters * Math.Sin(angle.Radians) +
			stressDiagramOrdinateAtOrigine.Megapascals * angle.Radians);
	}

	public Torque MsTriangularStressBlock(Length steelRadiusPosition, Area steelLinearDensity, double alphaE, double stressDiagramSlope, Pressure stressDiagramOrdinateAtOrigine, Angle angleStart, Angle angleEnd) {
		return Torque.FromMeganewtonMeters(2d * alphaE * steelLinearDensity.SquareMeters *
			Math.Pow(steelRadiusPosition.Meters, 2) *
			(Ms1TriangularPrimitive(steelRadiusPosition, stressDiagramSlope, stressDiagramOrdinateAtOrigine, angleEnd).Meters -
				Ms1TriangularPrimitive(steelRadiusPosition, stressDiagramSlope, stressDiagramOrdinateAtOrigine, angleStart)
					.Meters));
	}

	/// <summary>
	/// Adds an extra cos θ lever arm to the force integrand; over 0 to π only slope·r·π/2 remains.
	/// </summary>
	private Length Ms1TriangularPrimitive(Length steelRadiusPosition, double stressDiagramSlope, Pressure stressDiagramOrdinateAtOrigine, Angle angle) {
		return Length.FromMeters(stressDiagramSlope * steelRadiusPosition.Meters / 2 * (angle.Radians + Math.Sin(angle.Radians) * Math.Cos(angle.Radians)) +
			stressDiagramOrdinateAtOrigine.Megapascals * Math.Sin(angle.Radians));
	}


}
}
