/*
 * Collects the settings a circular-section module run needs: ULS and SLS situations, offset and
 * step lengths, recalculation and reinforced-concrete flags, material, geometry, phases, SLS
 * stress zones, the cage and custom levels.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using System.Collections.Generic;
using UnitsNet;
using UnitsNet.Units;

namespace ScageBusinessLibrary.KernelInputs
{
    public class Module1CircularInput: IModule1CircularInput
    {
		/// <summary>
		/// The three lists start empty rather than null, so callers can add to them at once; only
		/// PersonnalizedLevels is declared nullable and may later be set to null.
		/// </summary>
		public Module1CircularInput()
		{
			PhasesItems = new List<IPhase>();
			SigmaSlsZones = new List<ISigmaSlsZone>();
			PersonnalizedLevels = new List<Length>();
		}
        public EnumUlsSituation UlsSituation { get; set; }
        public EnumSlsSituation SlsSituation { get; set; }
        public Length OffsetLength { get; set; }
        public Length MaxCalculationStep { get; set; }
        public bool RecalculateShiftedDiagrams { get; set; }
        public bool DoReinforcedConcreteCalculation { get; set; }
        public IWallMaterial WallMaterial { get; set; }
        public ICircularSectionGeometry CircularSection { get; set; }
        public List<IPhase> PhasesItems { get; set; }
        public List<ISigmaSlsZone> SigmaSlsZones { get; set; }

        public ICircularCage CircularCage { get; set; }

        public List<Length>? PersonnalizedLevels { get; set; }
    }
}
