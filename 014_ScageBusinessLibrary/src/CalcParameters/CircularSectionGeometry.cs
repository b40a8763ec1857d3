/*
 * Derives the area, second moment of area and radius of gyration of a solid circular section from
 * its diameter, recomputing each on every read so they follow the current Diameter.
 */
using System;
using UnitsNet;
using Unity;

namespace ScageBusinessLibrary.CalcParameters
{
    /// <summary>
    /// A diameter of zero means unset (UnitsNet 5 takes no NaN); the derived values are then zero.
    /// </summary>
    public class CircularSectionGeometry : ICircularSectionGeometry
    {
        public Length Diameter { get; set; } = Length.Zero;
        [InjectionConstructor]
        public CircularSectionGeometry()
        {

        }

        public CircularSectionGeometry(ICircularSectionGeometry circularSectionGeometry)
        {
            Diameter = circularSectionGeometry.Diameter;
        }

        #region Area
        /// <summary>
        /// Area = πD²/4; for D = 1 m this gives about 0.785 m².
        /// </summary>
        public Area Area => Area.FromSquareMeters(Math.Pow(Diameter.Meters, 2) / 4 * Math.PI);
        #endregion

        #region Inertia
        /// <summary>
        /// I = πD⁴/64; for D = 1 m this gives about 0.0491 m⁴.
        /// </summary>
        public AreaMomentOfInertia Inertia => AreaMomentOfInertia.FromMetersToTheFourth(Math.Pow(Diameter.Meters, 4) / 64 * Math.PI);
        #endregion

        #region Gyration Radius
        /// <summary>
        /// sqrt(I/A) reduces to D/4, so D = 1 m gives 0.25 m; the zero-area test avoids a 0/0 while
        /// Diameter is unset.
        /// </summary>
        public Length GirationRadius => Area.SquareMeters == 0 ? Length.Zero : Length.FromMeters(Math.Sqrt(Inertia.MetersToTheFourth / Area.SquareMeters));
        #endregion

        public WallSectionType GetSectionType()
        {
            return WallSectionType.Circular;
        }


    }

}
