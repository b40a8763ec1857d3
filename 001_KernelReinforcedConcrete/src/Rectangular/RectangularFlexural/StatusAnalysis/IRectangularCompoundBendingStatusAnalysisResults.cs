/*
 * Axial load, plus bending and eccentricity about the centre of gravity and about the tension
 * steel, and top and bottom concrete stresses.
 */
using UnitsNet;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis {
public interface IRectangularCompoundBendingStatusAnalysisResults {
	Force AxialLoad { get; }

	Torque BendingFromCentreOfGravity { get; }
	Torque BendingFromTensionSteel { get; }

	Length EccentricityFromCentreOfGravity { get; }
	Length EccentricityFromTensionSteel { get; }

	Pressure ConcreteTopStress { get; }
	Pressure ConcreteBottomStress { get; }
}
}
