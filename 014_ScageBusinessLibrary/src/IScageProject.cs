/*
 * Exposes a project's calculation parameters, phasing, wall material, rectangular and circular
 * cages, cross-section calculator, circular preliminary design and sheet-pile wall data.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.SheetPileInputData;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace ScageBusinessLibrary
{
	public interface IScageProject
	{
		ICalculationParameters CalculationParameters { get; }
		IPhasage Phasage { get; }
		IWallMaterial WallMaterial { get; }
		IRectangularCage Cage { get; set; }
		ICircularCage CircularCage { get; set; }
		IReinforcedConcreteCalculator CrossSectionsCalculator { get; }
		ICircularPreliminaryDesign CircularPreliminaryDesign { get; set; }
		EnumWorkWidth WorkWidth { get; set; }
		/// <summary>
		/// Returns a length multiplier for a phase source and reports through the out flag whether
		/// it is used.
		/// </summary>
		Length GetMultiplicator(IPhaseSource phaseSource, out bool isMultiplicatorUsed);
		void AddSlsSigmaLineWithDefaultValue(IEnvelope envelope);
		bool HasPhases { get; }
		bool NeedWallValidation { get; set; }
		SheetPileWall SheetPileWall { get; }
	}
}
