/*
 * Serializable input for computing the resistant moments of a rectangular section: the
 * combination, geometry, materials, steel sections and positions, ULS and SLS situations, and the
 * SLS steel stresses on the left and right.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using UnitsNet;

namespace ScageBusinessLibrary.KernelInputs
{
    [Serializable]
    public class ResistantMomentsRectangularSectionInput: IResistantMomentsRectangularSectionInput
    {
        public EnumSlsUls Combination { get; set; }

        public IRectangularSectionGeometry RectangularSectionGeometry { get; set; }

        public IDesignMaterials DesignMaterials { get; set; }

        public ISteelSectionsSet SteelSectionsSet { get; set; }

        public ISteelPositions SteelPosition { get; set; }

        public EnumUlsSituation UlsSituation { get; set; }

        public EnumSlsSituation SlsSituation { get; set; }

        public Pressure SlsSteelStressLeft { get; set; }
        public Pressure SlsSteelStressRight { get; set; }

    
    }
}
