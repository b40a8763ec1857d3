using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System.Data;
using System.Linq;
using UnitsNet;
using UnitsNet.Units;

namespace ScageBusinessLibrary.Phasage
{
    public class Envelope : IEnvelope
    {
        public string Name { get; set; } = String.Empty;

        public bool HasChanged { get; set; } = true;

        /// <summary>
        /// Used to recalc shifted curves when model is changed due to bending mode
        /// </summary>
        public bool HasChangedShiftedCurves { get; set; }
        
        public List<IPhaseResult> Module2Results { get; set; } = new List<IPhaseResult> ();

        public List<ISigmaSlsZone> SigmaSlsZones { get; } = new();

        public int Number { get; set; }
        public EnumUlsSituation UlsSituation { get; set; }
        public EnumSlsSituation SlsSituation { get; set; }

        public ICircularCageResults CircularResults { get; set; }


        /// <summary>
        /// Zones are sorted from top to bottom. A level above the highest zone gives zero stress,
        /// and having no zones at all gives zero too (UnitsNet 5 takes no NaN).
        /// </summary>
        public Pressure GetSigmaSls(WallSectionType sectionType, Length atLevel, EnumSide onSide)
        {
            if (SigmaSlsZones.Count == 0)
            {
                return Pressure.Zero;
            }
            var zonesOrderByDescending = SigmaSlsZones.OrderByDescending(n => n.Level).ToList();
            if (atLevel > zonesOrderByDescending[0].Level)
            {
                return Pressure.Zero;
            }

            // Starts at the lowest zone and moves up while the level is above the current zone.
            // With zone levels 0, -5 and -10 and a level of -7, the search stops at the -5 zone,
            // so each zone covers from its own level down to the next one. A level below every
            // zone falls to the lowest zone.
            var indice = zonesOrderByDescending.Count() - 1;
            while (atLevel > zonesOrderByDescending[indice].Level && indice > 0)
            {
                indice--;
            }

            // Circular sections have a single value; other sections use a separate value for each
            // side.
            if (sectionType == WallSectionType.Circular)
            {
                return zonesOrderByDescending[indice].SigmaSls;
            }

            return onSide == EnumSide.Right ? zonesOrderByDescending[indice].SigmaSlsRight : zonesOrderByDescending[indice].SigmaSlsLeft;
        }

        /// <summary>
        /// Uses the same zone lookup as GetSigmaSls, but for the allowed crack width: zero when
        /// there are no zones, zero above the top zone.
        /// </summary>
        public Length GetWkMax(WallSectionType sectionType, Length atLevel, EnumSide onSide)
        {
            if (SigmaSlsZones.Count == 0)
            {
                return Length.Zero;
            }
            var zonesOrderByDescending = SigmaSlsZones.OrderByDescending(n => n.Level).ToList();
            if (atLevel > zonesOrderByDescending[0].Level)
            {
                return Length.Zero;
            }

            var indice = zonesOrderByDescending.Count() - 1;
            while (atLevel > zonesOrderByDescending[indice].Level && indice > 0)
            {
                indice--;
            }

            if (sectionType == WallSectionType.Circular)
            {
                return zonesOrderByDescending[indice].WkMax;
            }

            return onSide == EnumSide.Right ? zonesOrderByDescending[indice].WkMaxRight : zonesOrderByDescending[indice].WkMaxLeft;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
