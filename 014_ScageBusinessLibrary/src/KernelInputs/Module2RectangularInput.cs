/*
 * Defines the shared rectangular module input, which holds geometry, material, situations,
 * lengths, phases and steel positions. It also defines a second-module variant that adds a
 * rectangular cage and SLS zones grouped in tuples.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.KernelInputs
{
    public class Module2RectangularInput: RectangularModuleInput, IModule2RectangularInput
    {
		public Module2RectangularInput():base()
		{
			// Each tuple holds an integer, a ULS situation, an SLS situation and the SLS zones
			// that go with them; the list starts empty.
			SigmaSlsZones=new List<Tuple<int, EnumUlsSituation, EnumSlsSituation, List<ISigmaSlsZone>>>();
		}
        public IRectangularCage Cage { get; set; }

        public List<Tuple<int, EnumUlsSituation, EnumSlsSituation, List<ISigmaSlsZone>>>? SigmaSlsZones { get; set; }
    }

    /// <summary>
    /// Base for both rectangular module inputs: its constructor starts PhasesItems as an empty
    /// list, and both derived constructors reach it through base().
    /// </summary>
    public class RectangularModuleInput: IModuleInput
    {
		public RectangularModuleInput()
		{
			PhasesItems = new List<IPhase>();
		}
		public IRectangularSectionGeometry RectangularSection { get; set; }
        public IWallMaterial WallMaterial { get; set; }
        public EnumUlsSituation UlsSituation { get; set; }
        public EnumSlsSituation SlsSituation { get; set; }
        public Length OffsetLength { get; set; }
        public Length MaxCalculationStep { get; set; }
        public List<IPhase>? PhasesItems { get; set; }
		public ISteelPositions SteelPosition { get; set; }
	}
}
