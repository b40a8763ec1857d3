/*
 * ULS flexural status values for a T section; Nc and Mc are read-only, and every other value is
 * settable.
 */
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralCalculation {
public interface ITSectionUlsFlexuralStatusResults
{
	Force Nc { get; }
	Force Nc1 { get; set; }
	Force Nc2 { get; set; }
	Torque Mc { get; }
	Torque Mc1 { get; set; }
	Torque Mc2 { get; set; }
	Length X { get; set; }
	Length X1 { get; set; }
	Length X2 { get; set; }
}
}
