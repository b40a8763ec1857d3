/*
 * The two materials, concrete and steel, that section stresses are checked for.
 */
namespace KernelReinforcedConcrete.Shared {
public enum EnumMaterial {
	Concrete,
	Steel
}
}
