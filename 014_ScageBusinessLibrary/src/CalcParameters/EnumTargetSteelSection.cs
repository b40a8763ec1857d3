/*
 * Chooses whether a calculation targets the available or the needed steel section.
 */
namespace ScageBusinessLibrary.CalcParameters
{
	public enum EnumTargetSteelSection
	{
		AvailableSteelSection = 0,
		NeededSteelSection = 1
	}
}
