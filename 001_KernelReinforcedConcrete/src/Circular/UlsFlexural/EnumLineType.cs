/*
 * Line kinds: inclined, horizontal, vertical, their centred forms, or none.
 */
namespace KernelReinforcedConcrete.Circular.UlsFlexural;

public enum EnumLineType {
	Inclined,
	Horizontal,
	Vertical,
	InclinedCentered,
	HorizontalCentered,
	VerticalCentered,
	None
}
