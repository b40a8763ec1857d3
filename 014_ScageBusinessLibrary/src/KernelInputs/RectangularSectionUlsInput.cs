/*
 * Settable serializable input for a rectangular section ULS calculation, carrying the combination,
 * section results, geometry, materials, ULS situation, left and right SLS steel stresses and steel
 * sections.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using UnitsNet;

namespace ScageBusinessLibrary.KernelInputs
{
    /// <summary>
    /// The first four properties are set by the caller before the section calculation runs.
    /// </summary>
    [Serializable]
    public class RectangularSectionUlsInput : IRectangularSectionUlsInput
    {
        public EnumSlsUls Combination { get; set; }

        public ISectionResults DesignRectangularSectionResults { get; set; }

        public IRectangularSectionGeometry RectangularSectionGeometry { get; set; }

        public IDesignMaterials DesignMaterials { get; set; }

        /// <summary>
        /// These remaining properties keep their type's default until set, so both Pressure values
        /// start at zero.
        /// </summary>
        public EnumUlsSituation UlsSituation { get; set; }
        public Pressure SlsSteelStressLeft { get; set; }
        public Pressure SlsSteelStressRight { get; set; }
        public ISteelSectionsSet SteelSectionsSet { get; set; }
    }
}
