/*
 * Holds a rectangular section's thickness and width, which can be copied from another instance,
 * and reports its section type as Rectangular.
 */
using System;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using Unity;

namespace ScageBusinessLibrary.CalcParameters
{
    /// <summary>
    /// Thickness and Width start at zero until they are set (UnitsNet 5 takes no NaN).
    /// </summary>
    [Serializable]
    public class RectangularSectionGeometry : IRectangularSectionGeometry
    {

        public Length Thickness { get; set; } = Length.Zero;
        public Length Width { get; set; } = Length.Zero;
        /// <summary>
        /// Marks the parameterless constructor as the one Unity uses, so the container does not
        /// choose the copy constructor.
        /// </summary>
        [InjectionConstructor]

        public RectangularSectionGeometry()
        {

        }

        /// <summary>
        /// Copies both lengths from the source, which must not be null.
        /// </summary>
        public RectangularSectionGeometry(IRectangularSectionGeometry rectangularSectionGeometry)
        {
            Thickness = rectangularSectionGeometry.Thickness;
            Width = rectangularSectionGeometry.Width;
        }

        public WallSectionType GetSectionType()
        {
            return WallSectionType.Rectangular;
        }
    }
}
