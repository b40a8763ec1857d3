/*
 * Holds a torque MEd and forces VEd and NEd at one level.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Phasage;

public class SheetPileLoadsSection : ISheetPileLoadsSection
{
	public Length Level { get; set; }

	public Torque MEd { get; set; }

	public Force VEd { get; set; }

	public Force NEd { get; set; }

	/// <summary>
	/// Every member is a UnitsNet struct, so the member-wise copy shares nothing with the original.
	/// </summary>
	public ISheetPileLoadsSection Copy()
	{
		SheetPileLoadsSection sheetPileLoadsSection = new SheetPileLoadsSection();
		sheetPileLoadsSection.Level = Level;
		sheetPileLoadsSection.MEd = MEd;
		sheetPileLoadsSection.VEd = VEd;
		sheetPileLoadsSection.NEd = NEd;
		return sheetPileLoadsSection;
	}
}
