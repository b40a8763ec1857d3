/*
 * Serializable input for designing a rectangular section described by polygon geometry. It carries
 * materials, calculation parameters, partial factor sets keyed by enum value, a MuLu graphics flag
 * and two distances named after the middle and bottom levels.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.KernelInputs
{
    [Serializable]
    public class DesignRectangularSectionInput : IDesignRectangularSectionInput
    {
        public IDictionary<Enum, IPartialFactorSet> PartialFactorsGetter { get; set; }
        public IPolygonSectionGeometry SectionGeometry { get; set; }
        public IDesignMaterials DesignMaterials { get; set; }
        public bool MuLuGraphicsRequested { get; set; }
        public ISectionCalculationParameters DesignParameters { get; set; }
        public Length DistanceBetweenCdgAndMiddleLevel { get; set; }
        public Length DistanceBetweenCgdAndBottomLevel { get; set; }
    }
}
