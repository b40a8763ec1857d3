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
    /// The first four properties have getters only and no constructor assigns them. They always
    /// keep their default values.
    /// </summary>
    [Serializable]
    public class RectangularSectionUlsInput : IRectangularSectionUlsInput
    {
        public EnumSlsUls Combination { get; }

        public ISectionResults DesignRectangularSectionResults { get; }

        public IRectangularSectionGeometry RectangularSectionGeometry { get; }

        public IDesignMaterials DesignMaterials { get; }

        public EnumUlsSituation UlsSituation { get; set; }
        /// <summary>
        /// Allowed SLS steel stress on each face of the section, left and right set separately.
        /// </summary>
        public Pressure SlsSteelStressLeft { get; set; }
        public Pressure SlsSteelStressRight { get; set; }
        public ISteelSectionsSet SteelSectionsSet { get; set; }
    }
}
