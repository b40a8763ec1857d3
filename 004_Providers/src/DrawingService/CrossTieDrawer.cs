/*
 * Draws a cross tie as one looped path traced twice. The outer pass is stroked at the bar's
 * overall diameter and the inner pass at its nominal diameter, so they read as rib and core. The
 * loop has two straight legs across the cage's inner thickness, a bend at each end and two end
 * hooks on the right-hand leg. Both passes turn red when validation of the tie against its zone
 * and section geometry fails. The tooltip shows the bar type, the folding, the axial width and the
 * available section.
 */
using Providers.Validation.ModelValidation.Cage;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.RectangularCage;
using System.Windows.Media;
using System.Windows.Shapes;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;

namespace Providers.DrawingService
{
    internal class CrossTieDrawer : DrawingObject<ICrossTie>
    {
        private readonly IHasEnumSystem _hasEnumSystem;
        private readonly IRectangularTransversalZone _transversalZone;
        private readonly IRectangularSectionGeometry _geometry;

        internal CrossTieDrawer(ICrossTie item, IRectangularTransversalZone transversalZone,
            IRectangularSectionGeometry geometry, IScalingParameters scale, IHasEnumSystem hasEnumSystem) : base(item, scale)
        {
            _toolTip = new DrawingToolTip(LocalizationProvider.Get(nameof(CrossTie)));
            _hasEnumSystem = hasEnumSystem;
            _transversalZone = transversalZone;
            _geometry = geometry;
        }

        protected override void Draw()
        {
            // These are the default outer and inner colours. The validation below replaces them
            // with warning colours.
            SolidColorBrush c1 = Brushes.LightGray;
            SolidColorBrush c2 = Brushes.DimGray;

            if (!new ValidatableCrossTie(Item, _transversalZone, _geometry, _hasEnumSystem).Validate())
            {
                c1 = Brushes.OrangeRed;
                c2 = Brushes.Red;
            }

            // m is the mandrel radius, or 0 with no folding. n and p fall back to 1 cm when there
            // is no bar type, so the strokes stay visible.
            double m = (Item.Folding?.Mandrel.Centimeters / 2 ?? 0);
            double n = Item.BarType?.OverallDiameter.Centimeters ?? 1;
            double p = Item.BarType?.NominalDiameter.Centimeters ?? 1;

            // s is the left leg, and the right leg sits at s + 2t, so the loop is centred on
            // LeftPosition. Example: LeftPosition 10, m 2 and n 1 give t 2.5, with legs at 7.5 and
            // 12.5.
            double s = (Item.Position?.LeftPosition.Centimeters ?? default) - m - n / 2;
            // The straight legs run from v = m to x = inner thickness - m. Example: inner
            // thickness 50 and m 2 give legs from 2 to 48, with the bends taking the rest.
            double s2 = 0 - n / 2;
            double v = s2 + m + n / 2;
            double x = s2 + Item.ParentRectangularCage.GetInnerThickness().Centimeters - m + n / 2;
            // y is the fold's additional length. Each hook on the right-hand leg is y/2 long.
            double y = Item.Folding?.AdditionalLength.Centimeters ?? 0;
            double t = m + n / 2;

            // The nullable lets a missing Position skip the group-based placement below.
            Nullable<double> groupWidth = Item.Position?.GetMaxGroupWidthForBothSide().Centimeters ?? null;

            // When bar groups have a non-zero width, the tie is re-centred on the group instead of
            // on LeftPosition. The shift is half the group's overall width, less half the larger
            // lower-corner bar diameter.
            if (groupWidth.HasValue && groupWidth.Value != 0 && Item.Position != null)
            {
                double a = Item.Position.GetMaxGroupOverallWidthForBothSide(_transversalZone.Ztop,
                    _transversalZone.GetLowerTransversalLevel()).Centimeters;
                s = (Item.Position?.LeftPosition.Centimeters ?? default) + a / 2 -
                    System.Math.Max(Item.Position.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.LowerRight).Centimeters,
                    Item.Position.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.LowerLeft).Centimeters) / 2 - m - n / 2;
                // Double group bars widen the loop by q: each leg end moves out by q/2 and each
                // hook shortens by q/4. Example: q 2 turns legs 2..48 into 1..49 and y 10 into 9,
                // so each hook goes from 5 to 4.5.
                double q = Item.GetAdditionnalWidthWhenDoubleGroupBar().Centimeters;

                v -= q / 2;
                x += q / 2;
                y -= q / 2;
            }

            // The path starts at the tip of the first hook, runs to v, bends across to the left
            // leg, runs to x, bends back and ends with the second hook. Every arc uses rotation
            // 180 with both flags 0.
            ReactivePath sha = new ReactivePath
            {
                Geometry = Geometry.Parse($"M {Ct(s + t * 2)},{Ct(v + y / 2)} L {Ct(s + t * 2)},{Ct(v)} A {Ct(m)},{Ct(m)} {Ct(180)} {Ct(0)} {Ct(0)} {Ct(s)},{Ct(v)} L {Ct(s)},{Ct(x)} A {Ct(m)},{Ct(m)} {Ct(180)} {Ct(0)} {Ct(0)} {Ct(s + t * 2)},{Ct(x)} L {Ct(s + t * 2)},{Ct(x - y / 2)}"),
                Thickness = n,
                ThicknessOnSelection = n,
                Color = c1,
                ColorOnSelection = Brushes.Orange,
            };

            sha.Shape.Fill = Brushes.Transparent;
            _shapes.Add(sha);

            // This is the same route with bend radius t instead of m and the thinner nominal
            // stroke. It is added after the outer path.
            ReactivePath sha2 = new ReactivePath
            {
                Geometry = Geometry.Parse($"M {Ct(s + t * 2)},{Ct(v + y / 2)} L {Ct(s + t * 2)},{Ct(v)} A {Ct(t)},{Ct(t)} {Ct(180)} {Ct(0)} {Ct(0)} {Ct(s)},{Ct(v)} L {Ct(s)},{Ct(x)} A {Ct(t)},{Ct(t)} {Ct(180)} {Ct(0)} {Ct(0)} {Ct(s + t * 2)},{Ct(x)} L {Ct(s + t * 2)},{Ct(x - y / 2)}"),
                Thickness = p,
                ThicknessOnSelection = p,
                Color = c2,
                ColorOnSelection = Brushes.Orange,
            };

            sha2.Shape.Fill = Brushes.Transparent;
            _shapes.Add(sha2);

            //ToolTip
            _toolTip.AddValue(LocalizationProvider.Get(nameof(Item.BarType)), Item.BarType?.Name ?? "", "");

            // The mandrel row is only added when a folding exists, and it shows the folding's
            // name.
            if (Item.Folding is not null)
            {
                _toolTip.AddValue(LocalizationProvider.Get(nameof(Item.Folding.Mandrel)), Item.Folding.Name ?? "", "");
            }

            // Both branches format the width with the same MeterLength format and pass the unit
            // system. Only the unit label differs. The available section is twice the nominal
            // section, or zero without a bar type.
            if (_hasEnumSystem.UnitSystem == EnumUnitSystem.Metric)
            {
                _toolTip.AddValue(LocalizationProvider.Get("Width"), Providers.DataFormater.DataFormatter.Formater<UnitsNet.Length>
                    (Item.GetAxialWidth(), Providers.DataFormater.EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, ""), "m");
                _toolTip.AddValue(LocalizationProvider.Get("AvailableSection"), Providers.DataFormater.DataFormatter.Formater<UnitsNet.Area>
                    ((Item.BarType?.NominalSection ?? default) * 2, Providers.DataFormater.EnumDataFormat.SquareCentimeterArea).Get(_hasEnumSystem.UnitSystem, ""), "cm²");
            }
            else
            {
                _toolTip.AddValue(LocalizationProvider.Get("Width"), Providers.DataFormater.DataFormatter.Formater<UnitsNet.Length>
                    (Item.GetAxialWidth(), Providers.DataFormater.EnumDataFormat.MeterLength).Get(_hasEnumSystem.UnitSystem, ""), "ft");
                _toolTip.AddValue(LocalizationProvider.Get("AvailableSection"), Providers.DataFormater.DataFormatter.Formater<UnitsNet.Area>
                    ((Item.BarType?.NominalSection ?? default) * 2, Providers.DataFormater.EnumDataFormat.SquareCentimeterArea).Get(_hasEnumSystem.UnitSystem, ""), "in²");
            }
        }
    }
}
