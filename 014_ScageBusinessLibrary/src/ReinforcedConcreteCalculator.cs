using System.Collections.Generic;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;
using Unity;

namespace ScageBusinessLibrary
{
	/// <summary>
	/// Stand-alone section calculator: a section, its materials and the design lines to calculate
	/// (rectangular or T lines, circular lines).
	/// </summary>
	public class ReinforcedConcreteCalculator : IReinforcedConcreteCalculator
	{
		[InjectionConstructor]
		public ReinforcedConcreteCalculator(ICalculationParameters calculationParameters, IWallMaterial wallMaterial)
		{
			CalculationParameters = calculationParameters;
			WallMaterial = wallMaterial;
		}

		public ICalculationParameters CalculationParameters { get; }

		public IWallMaterial WallMaterial { get; }

		public List<ISectionCalculationParameters> DesignParameters { get; } = new List<ISectionCalculationParameters>();

		public List<ICircularDesignParameters> CircularDesignParameters { get; } = new List<ICircularDesignParameters>();

		public bool PrintCalculator { get; set; }
	}
}
