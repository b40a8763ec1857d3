/*
 * Tangent line kinds (regular or opposite) and a top or bottom side.
 */
namespace KernelReinforcedConcrete.Circular.SlsFlexural {
public enum EnumTangentLineType {
	Regular,
	Opposite
}

public enum EnumTopBottom {
	Top,
	Bottom
}
}
