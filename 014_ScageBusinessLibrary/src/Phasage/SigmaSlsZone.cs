using UnitsNet;

namespace ScageBusinessLibrary.Phasage;

public class SigmaSlsZone : ISigmaSlsZone
{
	public Length Level { get; set; }

	public Pressure SigmaSls { get; set; }

	public Pressure SigmaSlsLeft { get; set; }

	public Pressure SigmaSlsRight { get; set; }

	public Length WkMax { get; set; }

	public Length WkMaxLeft { get; set; }

	public Length WkMaxRight { get; set; }

	/// <summary>
	/// Every field starts at zero: UnitsNet 5 takes no NaN, so "not computed" cannot be told apart
	/// from a real zero stress or crack width.
	/// </summary>
	public SigmaSlsZone()
	{
		Level = Length.Zero;
		WkMax = Length.Zero;
		WkMaxLeft = Length.Zero;
		WkMaxRight = Length.Zero;
		SigmaSls = Pressure.Zero;
		SigmaSlsLeft = Pressure.Zero;
		SigmaSlsRight = Pressure.Zero;
	}
}
