/*
 * Exposes a reinforced concrete calculator's inputs: calculation parameters, wall material,
 * section and circular design parameter lists, and a print flag.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary
{
	public interface IReinforcedConcreteCalculator
	{
		ICalculationParameters CalculationParameters { get; }
		IWallMaterial WallMaterial { get; }
		List<ISectionCalculationParameters> DesignParameters { get; }
		List<ICircularDesignParameters> CircularDesignParameters { get; }
		bool PrintCalculator { get; set; }
	}
}
