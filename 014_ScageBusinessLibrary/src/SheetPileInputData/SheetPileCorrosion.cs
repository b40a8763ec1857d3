/*
 * Holds the corrosion options of a sheet pile: whether thickness loss counts, the service life,
 * hot climate, method, mode, protection and the list of corrosion zones. The service-life ceiling
 * is 100, or 125 for EurocodeUk, and GetCopy builds a copy with its own zone list.
 */
using System.Collections.Generic;
using System.Linq;

namespace ScageBusinessLibrary.SheetPileInputData
{
    public class SheetPileCorrosion
    {
        public const int MaxServiceLifeEurocodeFrance = 100;
        public const int MaxServiceLifeEurocodeUk = 125;
        public const double HotClimateFactor = 2;

        public bool ConsiderThicknessLoss { get; set; }

        /// <summary>
        /// Defaults to int.MaxValue, above both ceilings, so a life never set is larger than any
        /// allowed one.
        /// </summary>
        public int ServiceLife { get; set; } = int.MaxValue;

        public bool HotClimate { get; set; }

        public EnumCorrosionMethod Method { get; set; }

        public EnumCorrosionMode Mode { get; set; }

        public bool ConsiderProtection { get; set; }
        public IList<SheetPileCorrosionZone> CorrosionZones { get; set; } = new List<SheetPileCorrosionZone>();

        // True only when the user opted in but hasn't defined the zones yet.
        public bool HasMissingZones => ConsiderThicknessLoss && (CorrosionZones?.Count ?? 0) == 0;

        // Standard-specific ceiling for the service life entered by the user.
        public static int GetMaxServiceLife(Options.EnumStandard standard) =>
            standard == Options.EnumStandard.EurocodeUk ? MaxServiceLifeEurocodeUk : MaxServiceLifeEurocodeFrance;

        /// <summary>
        /// The copy gets a new list built from each zone's GetCopy; a null list becomes an empty
        /// one, so the copy's CorrosionZones is never null.
        /// </summary>
        public SheetPileCorrosion GetCopy()
        {
            return new SheetPileCorrosion
            {
                ConsiderThicknessLoss = this.ConsiderThicknessLoss,
                ServiceLife = this.ServiceLife,
                HotClimate = this.HotClimate,
                Method = this.Method,
                Mode = this.Mode,
                ConsiderProtection = this.ConsiderProtection,
                CorrosionZones = this.CorrosionZones?.Select(x => x.GetCopy()).ToList() ?? new List<SheetPileCorrosionZone>()
            };
        }
    }
}
