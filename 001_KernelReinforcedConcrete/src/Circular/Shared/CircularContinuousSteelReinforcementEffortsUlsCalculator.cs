/*
 * Integrates the forces and moments of a steel ring in a circular section at the ultimate limit
 * state. The stress is either a uniform fy, or Es times a strain that is linear in r·cos θ. Es
 * comes from the steel design passed to the constructor and is read on every triangular call. Each
 * result doubles the integral from angleStart to angleEnd to cover both halves.
 */
using KernelReinforcedConcrete.Circular.UlsFlexural;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.Circular.Shared {
public class CircularContinuousSteelReinforcementEffortsUlsCalculator {
	public ISteelDesign SteelDesign {
		get;
	}

	public CircularContinuousSteelReinforcementEffortsUlsCalculator(ISteelDesign steelDesign) {
		SteelDesign = steelDesign;
	}

	/// <summary>
	/// Uniform stress. Example: 0 to π gives 2π·r·ρ·fy, which is fy times the ring's full steel
	/// area.
	/// </summary>
	public Force NsRectangularStressBlock(Length steelRadiusPosition, Area steelLinearDensity, Pressure fy, Angle angleStart, Angle angleEnd) {
		return Force.FromMeganewtons(2d * fy.Megapascals * steelLinearDensity.SquareMeters * steelRadiusPosition.Meters * (angleEnd.Radians - angleStart.Radians));
	}

	public Torque MsRectangularStressBlock(Length steelRadiusPosition, Area steelLinearDensity, Pressure fy, Angle angleStart, Angle angleEnd) {
		return Torque.FromMeganewtonMeters(2d * fy.Megapascals * steelLinearDensity.SquareMeters *
			Math.Pow(steelRadiusPosition.Meters, 2) *
			(Math.Sin(angleEnd.Radians) - Math.Sin(angleStart.Radians)));
	}

	public Force NsTriangularStressBlock(Length steelRadiusPosition,
		Area steelLinearDensity,
		StrainDiagram strainDiagram,
		Angle angleStart,
		Angle angleEnd) {
		return Force.FromMeganewtons(2d * SteelDesign.Es.Megapascals * steelLinearDensity.SquareMeters *
			steelRadiusPosition.Meters *
			(Ns1TriangularPrimitive(strainDiagram, steelRadiusPosition, angleEnd).Meters -
				Ns1TriangularPrimitive(strainDiagram, steelRadiusPosition, angleStart).Meters));
	}

	private Length Ns1TriangularPrimitive(StrainDiagram strainDiagram, Length steelRadiusPosition, Angle angle) {
		return Length.FromMeters(strainDiagram.Slope * steelRadiusPosition.Meters * Math.Sin(angle.Radians) +
			strainDiagram.OrdinateAtOrigin * angle.Radians);
	}

	/// <summary>
	/// The strain diagram is the first argument here, unlike in NsTriangularStressBlock.
	/// </summary>
	public Torque MsTriangularStressBlock(StrainDiagram strainDiagram,
		Length steelRadiusPosition,
		Area steelLinearDensity,
		Angle angleStart,
		Angle angleEnd) {
		return Torque.FromMeganewtonMeters(2d * SteelDesign.Es.Megapascals * steelLinearDensity.SquareMeters *
			Math.Pow(steelRadiusPosition.Meters, 2) *
			(Ms1TriangularPrimitive(strainDiagram, steelRadiusPosition, angleEnd).Meters -
				Ms1TriangularPrimitive(strainDiagram, steelRadiusPosition, angleStart).Meters));
	}

	/// <summary>
	/// Same antiderivative as the force one with an extra cos θ lever arm, which gives the (θ + sin
	/// θ·cos θ)/2 term.
	/// </summary>
	private Length Ms1TriangularPrimitive(StrainDiagram strainDiagram, Length steelRadiusPosition, Angle angle) {
		return Length.FromMeters(strainDiagram.Slope * steelRadiusPosition.Meters / 2 * (angle.Radians + Math.Sin(angle.Radians) * Math.Cos(angle.Radians)) +
			strainDiagram.OrdinateAtOrigin * Math.Sin(angle.Radians));
	}
}
}
