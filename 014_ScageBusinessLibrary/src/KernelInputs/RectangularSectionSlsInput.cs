/*
 * Immutable serializable input for a rectangular section SLS calculation. The constructor stores
 * steel sections, calculation parameters, geometry, concrete and steel design data and the bending
 * sign, and all six properties are get-only afterwards.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Wall;
using System;
using UnitsNet;

namespace ScageBusinessLibrary.KernelInputs
{
    [Serializable]
    public class RectangularSectionSlsInput : IRectangularSectionSlsInput
    {
        /// <summary>
        /// No argument is checked, so null values pass straight through to the properties.
        /// </summary>
        public RectangularSectionSlsInput(ISteelSectionsSet steelSectionsSet, ISectionCalculationParameters designParameters, IRectangularSectionGeometry rectangularSectionGeometry, IConcreteDesign concreteDesign, ISteelDesign steelDesign, EnumBendingSign bendingSign)
        {
            SteelSectionsSet = steelSectionsSet;
            DesignParameters = designParameters;
            RectangularSection = rectangularSectionGeometry;
            ConcreteDesign = concreteDesign;
            SteelDesign = steelDesign;
            BendingSign = bendingSign;
        }
        public ISteelSectionsSet SteelSectionsSet { get; }

        public ISectionCalculationParameters DesignParameters { get; }

        public IRectangularSectionGeometry RectangularSection { get; }

        public IConcreteDesign ConcreteDesign { get; }

        public ISteelDesign SteelDesign { get; }

        public EnumBendingSign BendingSign { get; }
    }
}
