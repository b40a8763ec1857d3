/*
 * Five numbered regions used in circular ULS flexural analysis.
 */
namespace KernelReinforcedConcrete.Circular.UlsFlexural;

public enum EnumRegion {
	Region1,
	Region2,
	Region3,
	Region4,
	Region5
}
