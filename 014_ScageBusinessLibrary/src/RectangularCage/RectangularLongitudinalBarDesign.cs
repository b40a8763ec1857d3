/*
 * Computes how much longitudinal steel area one rectangular bar run can carry at each height,
 * reduced near both ends over the anchorage length lbd. Calculate must be called first. It sets
 * the bond strength fbd, then the lbd of the run's first bar, and then builds a height-to-area
 * diagram. GetAvailableSection reads the lbd values that Calculate stored, and before that call
 * the dictionary is null, so it throws. Areas already count every bar in the run, since all bars
 * share one bar type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;
using Unity;
using UnitsNet;

namespace ScageBusinessLibrary.RectangularCage
{
    [Serializable]
    public class RectangularLongitudinalBarDesign : IRectangularLongitudinalBarDesign
    {
        private readonly IRectangularLongitudinalBar _bars;
        /// <summary>
        /// This field is not serialized, so a deserialized instance has no cage for the lbd
        /// calculation.
        /// </summary>
        [NonSerialized]
        private readonly IRectangularCage _cage;

        private readonly Pressure _fctd;
        private readonly Pressure _fyk;
        private readonly double _gammaSUlsFond;
        private Dictionary<IBar, Dictionary<Length, Area>> _barDiagrams;
        private Dictionary<IBar, Length> _lbdValues;

        private Pressure _fbd;

        private enum EnumStickinessCondition 
        {
            Good,
            Average
        }

        /// <summary>
        /// This field is never assigned, so it keeps the default Good and FbdCalculation always
        /// uses eta1 = 1.0.
        /// </summary>
        private readonly EnumStickinessCondition _stikinessCondition;

        public RectangularLongitudinalBarDesign(IRectangularLongitudinalBar longitudinalBar, IRectangularCage cage, Pressure fctd, Pressure fyk, double gammaSUlsFond)
        {
            _bars = longitudinalBar;
            _cage = cage;
            _fctd = fctd;
            _fyk = fyk;
            _gammaSUlsFond = gammaSUlsFond;
        }

        /// <summary>
        /// Returns an empty diagram when Ztop equals Zbottom exactly or there are no bars.
        /// Otherwise the first bar's diagram already holds the area of all bars, and it is the only
        /// entry summed into the result.
        /// </summary>
        public Dictionary<Length, Area> Calculate()
        {
            // first step, bd calculation
            FbdCalculation();

            // intialize long bars diagrams and lbd values dictionaries
            _barDiagrams = new Dictionary<IBar, Dictionary<Length, Area>>();
            _lbdValues = new Dictionary<IBar, Length>();
            
            // for each bar, calculation of stickiness height (lbd)
            if (!_bars.Ztop.Equals(_bars.Zbottom, 0, ComparisonType.Absolute) && _bars.BarItems.Count > 0)
            {
                var barItem = _bars.BarItems[0];
                _lbdValues.Add(barItem, LbdCalculation(barItem));

                // for each bar, diagram of loading height acuisition
                var diagram = GetLoadingDiagram(_lbdValues[barItem]);

                var diagramZValues = diagram.Keys;

                // standardize every diagram to have the same heights
                foreach (var barDiagramItem in _barDiagrams)
                {
                    foreach (var zValuesItem in barDiagramItem.Value)
                    {
                        if (!diagram.ContainsKey(zValuesItem.Key))
                        {
                            diagram.Add(zValuesItem.Key, GetBarAvailableSection(zValuesItem.Key, _lbdValues[barItem]));
                        }
                    }
                    
                    foreach (var zValue in diagramZValues)
                    {
                        if (!barDiagramItem.Value.ContainsKey(zValue))
                        {
                            barDiagramItem.Value.Add(zValue, GetBarAvailableSection(zValue, _lbdValues[barItem]));
                        }
                    }
                }
                
                _barDiagrams.Add(barItem, diagram);
            }

            // calculation of the diagram
            var globalDiagram = new Dictionary<Length, Area>();
            // Areas that share a height key are added, so several diagrams would merge point by
            // point.
            foreach (var barDiagramItem in _barDiagrams)
            {
                foreach (var zValuesItem in barDiagramItem.Value)
                {
                    if (globalDiagram.ContainsKey(zValuesItem.Key))
                        globalDiagram[zValuesItem.Key] += zValuesItem.Value;
                    else
                        globalDiagram.Add(zValuesItem.Key, zValuesItem.Value);
                }
            }

            return globalDiagram;
        }

        /// <summary>
        /// The lbd is reduced by k1, which is clamped to [0.7, 1], and by the fixed factor k = 0.7.
        /// The result is never below max(0.6·lbdr, 10·Ø, 100 mm).
        /// </summary>
        private Length LbdCalculation(IBar bar)
        {
            // equation 8.2 EN 1992-1
            var eta1 = 1d; // very good bonding of the rebar
            // cd is the smaller of the cover and half the bar's minimal side distance, both in
            // metres.
            var c = _cage.GetCoating().Meters;
            var a = _cage.GetBarMinimalSideDistance(bar).Meters;
            var cd = Math.Min(c, a / 2);
            var diameter = _bars.BarType.NominalDiameter;
            // Example: Ø 20 mm, cover 0.05 m and side distance 0.06 m give cd = 0.03 m and k1 = 1
            // − 0.15 × 0.5 = 0.925, which is inside the clamp.
            var k1 = 1 - 0.15 * (cd - diameter.Meters) / diameter.Meters;
            if (k1 < 0.7)
                k1 = 0.7;
            if (k1 > 1d)
                k1 = 1d;
            var eta2 = 1d; //should be < 32mm
            var k = 0.7;
            var alphaExposure = 1d;
            // Design yield strength in MPa, for example 500 / 1.15 = 434.8.
            var fykDesign = _fyk.Megapascals / _gammaSUlsFond;

            // FbdCalculation must have run, since _fbd is the divisor. Continuing the example with
            // fbd = 2.7 MPa: lbdr = 5 mm × 161.0 ≈ 805 mm, and lbd = 0.925 × 0.7 × 805 ≈ 521 mm.
            var lbdr = (diameter / 4) * (fykDesign / _fbd.Megapascals);
            var lbd = eta1 * k1 * eta2 * k * alphaExposure * lbdr;

            // In the example the floor is max(483, 200, 100) = 483 mm, so 521 mm is returned.
            var minimalLengthForVerticalBars = Math.Max(Math.Max(0.6 * lbdr.Millimeters, 10 * diameter.Millimeters), 100);

            return Length.FromMillimeters(Math.Max(lbd.Millimeters, minimalLengthForVerticalBars));
        }

        private void FbdCalculation()
        {
            // fbd = 2.25 · η1 · η2 · fctd. η2 drops for bars above 32 mm; for example, 40 mm gives
            // (132 − 40) / 100 = 0.92.
            var eta1 = _stikinessCondition == EnumStickinessCondition.Good ? 1.0 : 0.7;
            var eta2 = (_bars.BarType.NominalDiameter.Millimeters <= 32) ? 1.0 : (132 - _bars.BarType.NominalDiameter.Millimeters) / 100;

            _fbd = 2.25 * eta1 * eta2 * _fctd;
        }

        /// <summary>
        /// The diagram is a trapezoid: zero at both ends, and the full section of all bars from lbd
        /// inside the top down to lbd inside the bottom. When lbd reaches half the height, the
        /// diagram is a triangle peaking at mid-height.
        /// </summary>
        private Dictionary<Length, Area> GetLoadingDiagram(Length lbd)
        {
            var barSection = _bars.BarType.NominalSection;
            var diagramParts = new Dictionary<Length, Area>();

            // A NaN in Ztop, Zbottom or lbd leaves the diagram empty.
            if (!double.IsNaN(_bars.Ztop.Value))
            {
                if (!double.IsNaN(_bars.Zbottom.Value) && !double.IsNaN(lbd.Value) && lbd * 2 >= _bars.Ztop - _bars.Zbottom)
                {
                    // Example: Ztop 10 m, Zbottom 2 m and lbd 5 m satisfy 10 ≥ 8, so the peak is
                    // at 6 m with 4/5 of the full area.
                    var zMiddle = (_bars.Ztop + _bars.Zbottom) / 2;
                    diagramParts = new Dictionary<Length, Area>
                    {
                        { _bars.Ztop, Area.Zero },
                        { zMiddle, GetBarAvailableSection(zMiddle, lbd) },
                        { _bars.Zbottom, Area.Zero }
                    };
                }
                else if (!double.IsNaN(_bars.Zbottom.Value) && !double.IsNaN(lbd.Value))
                {
                    // Example: Ztop 10 m, Zbottom 2 m and lbd 0.5 m give points at 10, 9.5, 2.5
                    // and 2 m with areas 0, full, full and 0. The test above keeps Ztop − lbd
                    // above Zbottom + lbd, so the height keys stay distinct.
                    diagramParts = new Dictionary<Length, Area>
                    {
                        { _bars.Ztop, Area.Zero },
                        { _bars.Ztop - lbd, barSection * _bars.BarItems.Count },
                        { _bars.Zbottom + lbd, barSection * _bars.BarItems.Count },
                        { _bars.Zbottom, Area.Zero }
                    };
                }
            }

            return diagramParts;
        }

        /// <summary>
        /// Uses a linear ramp from zero at each end up to the full area of all bars at lbd inside
        /// that end; heights outside the run give zero.
        /// </summary>
        private Area GetBarAvailableSection(Length atZ, Length ldb)
        {
            if (atZ > _bars.Ztop || atZ < _bars.Zbottom)
                return Area.Zero;

            var upperLbd = _bars.Ztop - ldb;
            var lowerLbd = _bars.Zbottom + ldb;
            var barSection = _bars.BarType.NominalSection;

            // When lbd exceeds half the height the ramps overlap; the nearer end's ramp applies.
            if (atZ > upperLbd && _bars.Ztop - atZ <= atZ - _bars.Zbottom)
                return _bars.BarItems.Count * barSection * (_bars.Ztop - atZ) / (_bars.Ztop - upperLbd);

            // Example: Zbottom 2 m, lbd 0.5 m and atZ 2.25 m give half the full area.
            if (atZ < lowerLbd)
                return _bars.BarItems.Count * barSection * (atZ - _bars.Zbottom) / (lowerLbd - _bars.Zbottom);

            return _bars.BarItems.Count * barSection;
        }

        /// <summary>
        /// Sums over bars that have a stored lbd. Calculate stores one only for the first bar,
        /// whose value already counts all bars.
        /// </summary>
        public Area GetAvailableSection(Length atZ)
        {
            var areaValue = Area.Zero;
            foreach (var barItem in _bars.BarItems)
            {
                if (_lbdValues.ContainsKey(barItem))
                    areaValue += GetBarAvailableSection(atZ, _lbdValues[barItem]);
            }

            return areaValue;
        }
    }
}
