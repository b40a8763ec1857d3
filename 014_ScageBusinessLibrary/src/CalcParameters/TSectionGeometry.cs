/*
 * Describes a T section as a lower part Bw wide and H − Ht tall under an upper part Bt wide and Ht
 * tall, as the centroid formula reads them. From these it derives the centroid height from the
 * bottom and from mid-height. Thickness and Width are aliases of H and Bw, so writing either
 * changes a value the centroid formula uses.
 */
using System;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using Unity;

namespace ScageBusinessLibrary.CalcParameters
{

    public class TSectionGeometry : ITSectionGeometry
    {
        public Length Bw { get; set; } = Length.Zero;
        public Length Bt { get; set; } = Length.Zero;
        public Length H { get; set; } = Length.Zero;
        public Length Ht { get; set; } = Length.Zero;


        [InjectionConstructor]
        public TSectionGeometry()
        {

        }
        /// <summary>
        /// Copies all four lengths from the source section.
        /// </summary>
        public TSectionGeometry(ITSectionGeometry circularSectionGeometry)
        {
            Bw = circularSectionGeometry.Bw;
            Bt = circularSectionGeometry.Bt;
            H = circularSectionGeometry.H;
            Ht = circularSectionGeometry.Ht;
        }
        /// <summary>
        /// Centroid measured from the bottom. For Bw = 0.5, H = 1, Ht = 0.2, Bt = 1: (0.16 + 0.18)
        /// / 0.6 = 0.567 m.
        /// </summary>
        // An empty section (0/0) gives zero, UnitsNet 5 taking no NaN.
        public Length YcdgFromBottomOfSection => Length.FromMeters(NaNToZero((0.5 * Bw.Meters * Math.Pow(H.Meters - Ht.Meters, 2)
                                                                   + (Bt.Meters * Ht.Meters) * (H.Meters - (Ht.Meters / 2))) /
                                                                   (Bw.Meters * (H.Meters - Ht.Meters) + Bt.Meters * Ht.Meters)));

        /// <summary>
        /// Turns only NaN, such as the 0/0 of an all-zero section, into zero; other values pass
        /// through unchanged.
        /// </summary>
        private static double NaNToZero(double value) => double.IsNaN(value) ? 0 : value;

        /// <summary>
        /// Signed offset of the centroid from mid-height, positive above it; the example above
        /// gives 0.567 − 0.5 = 0.067 m.
        /// </summary>
        public Length YcgdFromMiddleOfSection => YcdgFromBottomOfSection - (H / 2);


        /// <summary>
        /// Alias of H; setting Thickness changes the height used by the centroid.
        /// </summary>
        public Length Thickness
        {
            get => H;
            set => H = value;
        }

        /// <summary>
        /// Alias of Bw; setting Width changes the lower part's width used by the centroid.
        /// </summary>
        public Length Width
        {
            get => Bw;
            set => Bw = value;
        }

        public WallSectionType GetSectionType()
        {
            return WallSectionType.TSection;
        }
    }
}
