/*
 * Carries the inputs for a T-section design calculation: a load envelope, a list of section
 * calculation parameters, T-section geometry, wall material and a default calculation flag, with
 * the same shape as the rectangular input.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using System.Collections.Generic;

namespace ScageBusinessLibrary.KernelExchange
{
    public class TSectionDesignCalculationInput : ITSectionDesignCalculationInput
    {
        public IEnvelope Envelope { get; set; }

        public List<ISectionCalculationParameters> DesignParameters { get; set; }

        public ITSectionGeometry Geometry { get; set; }

        public IWallMaterial WallMaterial { get; set; }
        public bool DefaultCalculation { get; set; }
    }
}
