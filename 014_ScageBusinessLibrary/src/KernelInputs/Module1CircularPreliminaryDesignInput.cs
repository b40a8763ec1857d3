/*
 * Holds the wall material, the circular load torsors and the research parameters for a circular
 * preliminary design.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Wall;

using System.Collections.Generic;

namespace ScageBusinessLibrary.KernelInputs
{
    public class Module1CircularPreliminaryDesignInput : IModule1CircularPreliminaryDesignInput
    {
        public IWallMaterial WallMaterial { get; set; }

        /// <summary>
        /// Starts as an empty list, while the nullable type still lets callers assign null.
        /// </summary>
        public List<ICircularTorsorPreliminaryDesign>? CircularTorsorItems { get; set; } =
            [];

		public ICircularPreliminaryDesignResearchParameters ResearchParameters
		{ get; set; }
	}
}
