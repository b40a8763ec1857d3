/*
 * Pivot labels A, B and C for circular ULS flexure.
 */
namespace KernelReinforcedConcrete.Circular.UlsFlexural;

public enum EnumPivot {
	A,
	B,
	C
}
