namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.SimpleBending {
/// <summary>
/// Material that is loaded most to use its relevat sargin for SLS -------> (concrete or steel)
/// so it can be the limiting factor to SLS
/// </summary>
public enum EnumSlsLimitedStress {
	/// <summary>
	/// Identifies which material's SLS limit governs the design.
	/// </summary>
	ConcreteLimitedStress,
	SteelLimitedStress
}
}
