/*
 * Serializable input for designing a T-section described by polygon geometry. It has the same
 * partial factors, materials, parameters and two distances as the rectangular design input, but no
 * graphics flag.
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
    public class TSectionDesignInput : IDesignTSectionInput
    {
        public IDictionary<Enum, IPartialFactorSet> PartialFactorsGetter { get; set; }
        public IPolygonSectionGeometry TSection { get; set; }
        public IDesignMaterials DesignMaterials { get; set; }
        public ISectionCalculationParameters DesignParameters { get; set; }
        public Length DistanceBetweenCgdAndBottomLevel { get; set; }
        public Length DistanceBetweenCdgAndMiddleLevel { get; set; }
    }
}
