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
	/// Every field starts as NaN so that "not computed" can be told apart from a real zero stress
	/// or crack width.
	/// </summary>
	public SigmaSlsZone()
	{
		Level = Length.FromMeters(double.NaN);
		WkMax = Length.FromMeters(double.NaN);
		WkMaxLeft = Length.FromMeters(double.NaN);
		WkMaxRight = Length.FromMeters(double.NaN);
		SigmaSls = Pressure.FromMegapascals(double.NaN);
		SigmaSlsLeft = Pressure.FromMegapascals(double.NaN);
		SigmaSlsRight = Pressure.FromMegapascals(double.NaN);
	}
}
