using System;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using Unity;

namespace ScageBusinessLibrary.CalcParameters
{
    /// <summary>
    /// Thickness and Width start as NaN until they are set.
    /// </summary>
    [Serializable]
    public class RectangularSectionGeometry : IRectangularSectionGeometry
    {

        public Length Thickness { get; set; } = Length.FromMeters(double.NaN);
        public Length Width { get; set; } = Length.FromMeters(double.NaN);
        [InjectionConstructor]

        public RectangularSectionGeometry()
        {

        }

        /// <summary>
        /// Copy constructor: the values are taken from the source at this moment.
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
