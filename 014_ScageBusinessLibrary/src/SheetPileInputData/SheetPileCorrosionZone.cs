using ScageBusinessLibrary.Options;
using System;
using UnitsNet;

namespace ScageBusinessLibrary.SheetPileInputData
{
    /// <summary>
    /// One corrosion zone of a sheet pile, with separate left and right values. An int of
    /// Int32.MaxValue marks "not set", and a Length of zero marks "not set" (UnitsNet 5 takes no NaN).
    /// </summary>
    public class SheetPileCorrosionZone
    {
        #region Public Properties
        public int Zone { get; set; } = -1;
        public Length ZBottom { get; set; } = Length.Zero;
        public Length LeftCorrosion { get; set; } = Length.Zero;
        public Length RightCorrosion { get; set; } = Length.Zero;
        public Length LeftCorrosionRate { get; set; } = Length.Zero;
        public Length RightCorrosionRate { get; set; } = Length.Zero;
        public EnumCorrosionEnvironment LeftEnvironment { get; set; }
        public EnumCorrosionEnvironment RightEnvironment { get; set; }

        /// <summary>
        /// Int32.MaxValue means no protection duration was entered. The regulatory method reads it
        /// as 0; the specific method returns zero for it when protection is considered.
        /// </summary>
        public int LeftProtection { get; set; } = Int32.MaxValue;

        public int RightProtection { get; set; } = Int32.MaxValue;
        #endregion

        #region Public Methods

        public Length GetTotalLeftCorrosion(SheetPileCorrosion corrosion, EnumStandard standard) => GetTotalCorrosion(this.LeftCorrosionRate, this.LeftEnvironment,
            this.LeftProtection, corrosion, standard);

        public Length GetTotalRightCorrosion(SheetPileCorrosion corrosion, EnumStandard standard) => GetTotalCorrosion(this.RightCorrosionRate, this.RightEnvironment,
            this.RightProtection, corrosion, standard);

        /// <summary>
        /// ServiceLife of Int32.MaxValue, or no corrosion settings at all, gives zero (UnitsNet 5 takes no NaN) rather than a
        /// loss.
        /// </summary>
        private static Length GetTotalCorrosion(Length corrosionRate, EnumCorrosionEnvironment environment, int protection, 
            SheetPileCorrosion corrosion, EnumStandard standard)
        {
            if (corrosion == null || corrosion.ServiceLife == Int32.MaxValue)
            {
                return Length.Zero;
            }

            if (corrosion.Method == EnumCorrosionMethod.Regulatory)
            {
                return GetRegulatoryTotalCorrosion(environment, protection, corrosion, standard);
            }

            return GetSpecificTotalCorrosion(corrosionRate, protection, corrosion);
        }

        private static Length GetRegulatoryTotalCorrosion(EnumCorrosionEnvironment environment, int protection, SheetPileCorrosion corrosion, EnumStandard standard)
        {
            // The regulatory method ignores ConsiderProtection and always deducts an entered
            // protection duration.
            int valProtection = protection == Int32.MaxValue ? 0 : protection;
            // A protection longer than the service life clamps to 0, never to a negative life.
            int resServiceLife = Math.Max(0, corrosion.ServiceLife - valProtection);
            Length corrosionLoss = CorrosionRegulatoryValues.GetLossOfThickness(environment, standard, resServiceLife);

            // The doubling applies only to EurocodeFrance with HotClimate set. Other standards
            // ignore HotClimate here.
            if (corrosion.HotClimate && standard == EnumStandard.EurocodeFrance)
            {
                corrosionLoss = Length.FromMillimeters((corrosionLoss.Millimeters * 2));
            }

            return corrosionLoss;
        }

        private static Length GetSpecificTotalCorrosion(Length corrosionRate, int protection, SheetPileCorrosion corrosion)
        {
            if (Double.IsNaN(corrosionRate.Millimeters))
            {
                return Length.Zero;
            }

            if (!corrosion.ConsiderProtection)
            {
                protection = 0;
            }
            else
            {
                // An unset protection cannot be deducted, so the loss is reported as zero (UnitsNet 5 takes no NaN).
                if (protection == Int32.MaxValue)
                {
                    return Length.Zero;
                }
            }

            // Example: ServiceLife 50, protection 20 and rate 0.01 mm give 30 × 0.01 = 0.3 mm.
            int resServiceLife = Math.Max(0, corrosion.ServiceLife - protection);
            return Length.FromMillimeters(corrosionRate.Millimeters * resServiceLife);
        }

        /// <summary>
        /// Every field is a value type or an enum, so the copy shares nothing with this zone.
        /// </summary>
        public SheetPileCorrosionZone GetCopy()
        {
            return new SheetPileCorrosionZone()
            {
                Zone = this.Zone,
                ZBottom = this.ZBottom,
                LeftCorrosion = this.LeftCorrosion,
                RightCorrosion = this.RightCorrosion,
                LeftCorrosionRate = this.LeftCorrosionRate,
                RightCorrosionRate = this.RightCorrosionRate,
                LeftEnvironment = this.LeftEnvironment,
                RightEnvironment = this.RightEnvironment,
                LeftProtection = this.LeftProtection,
                RightProtection = this.RightProtection,
            };
        }
        #endregion
    }
}
