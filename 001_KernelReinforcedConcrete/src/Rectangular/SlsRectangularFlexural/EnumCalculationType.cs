/*
 * Whether a serviceability calculation designs the section or checks it.
 */
namespace KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural {
public enum EnumCalculationType {
	Design,
	Check
}
}
