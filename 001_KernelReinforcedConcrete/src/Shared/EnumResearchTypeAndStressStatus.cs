/*
 * Search methods (incremental or dichotomous) and a stress state (compression, traction or none).
 */
namespace KernelReinforcedConcrete.Shared {
public enum EnumResearchType {
	Incremental,
	Dichotomous
}

public enum EnumStressStatus {
	Compression,
	Traction,
	None
}
}
