/*
 * Carries what a rectangular section design calculation needs: a load envelope, a list of section
 * calculation parameters, section geometry, wall material and a default calculation flag.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using System.Collections.Generic;

namespace ScageBusinessLibrary.KernelExchange
{
    public class RectangularDesignCalculationInput : IRectangularDesignCalculationInput
    {
        public IEnvelope Envelope { get; set; }

        public List<ISectionCalculationParameters> DesignParameters { get; set; }

        public IRectangularSectionGeometry Geometry { get; set; }

        public IWallMaterial WallMaterial { get; set; }
        public bool DefaultCalculation { get; set; }
    }
}
