/*
 * Extends the shared rectangular module input with two recalculation flags and a list of SLS
 * stress zones.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.KernelInputs
{
    public class Module1RectangularInput: RectangularModuleInput, IModule1RectangularInput
    {
		public Module1RectangularInput():base()
		{
			// The base constructor creates PhasesItems first, and this constructor then adds an
			// empty zone list.
			SigmaSlsZones = new List<ISigmaSlsZone>();
		}
        public bool RecalculateShiftedDiagrams { get; set; }

        public bool RecalculateSteelSections { get; set; }

        public List<ISigmaSlsZone>? SigmaSlsZones
		{ get; set; }
	}
}
