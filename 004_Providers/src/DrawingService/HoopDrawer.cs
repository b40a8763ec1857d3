using Providers.Validation.ModelValidation.Cage;
using ScageBusinessLibrary.RectangularCage;
using System.Windows.Media;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;

namespace Providers.DrawingService
{
    /// <summary>
    /// Draws a hoop as a closed loop with rounded corners around the groups from its start
    /// position to its end position, across the cage's inner thickness: a wide outline at the
    /// overall bar diameter and a narrower core at the nominal diameter.
    /// </summary>
    internal class HoopDrawer : DrawingObject<IHoop>
    {
        private readonly IHasEnumSystem _hasEnumSystem;

        internal HoopDrawer(IHoop item, IScalingParameters scale, IHasEnumSystem hasEnumSystem) : base(item, scale)
        {
            _toolTip = new DrawingToolTip(LocalizationProvider.Get(nameof(Hoop)));
            _hasEnumSystem = hasEnumSystem;
        }

        protected override void Draw()
        {
            SolidColorBrush c1 = Brushes.LightGray;
            SolidColorBrush c2 = Brushes.DimGray;

            // A hoop that fails validation is drawn in red tones instead of grey.
            if (!new ValidatableFoldableSteelBar<IHoopFolding>(Item, _hasEnumSystem).Validate())
            {
                c1 = Brushes.OrangeRed;
                c2 = Brushes.Red;
            }

            // m is the mandrel radius, zero when there is no folding; n and p default to 1 cm when
            // the bar type is missing.
            double m = Item.Folding?.Mandrel.Centimeters / 2 ?? 0;
            double n = Item.BarType?.OverallDiameter.Centimeters ?? 1;
            double p = Item.BarType?.NominalDiameter.Centimeters ?? 1;
            double t = m + n / 2;

            // The loop's axis runs half a bar outside the first and last groups and over the
            // inner thickness.
            double left = (Item.StartPosition?.LeftPosition.Centimeters ?? 0) - t;
            double right = (Item.EndPosition?.LeftPosition.Centimeters ?? 0) + t;
            double top = -n / 2;
            double bottom = top + Item.ParentRectangularCage.GetInnerThickness().Centimeters + n;

            AddLoop(left, right, top, bottom, m, n, c1);
            AddLoop(left, right, top, bottom, t, p, c2);

            _toolTip.AddValue(LocalizationProvider.Get(nameof(Item.BarType)), Item.BarType?.Name ?? "", "");
            if (Item.Folding is not null)
            {
                _toolTip.AddValue(LocalizationProvider.Get(nameof(Item.Folding.Mandrel)), Item.Folding.Name ?? "", "");
            }
        }

        private void AddLoop(double left, double right, double top, double bottom, double radius, double thickness, SolidColorBrush color)
        {
            ReactivePath path = new ReactivePath
            {
                Geometry = Geometry.Parse($"M {Ct(left + radius)},{Ct(top)} L {Ct(right - radius)},{Ct(top)} A {Ct(radius)},{Ct(radius)} {Ct(90)} {Ct(0)} {Ct(1)} {Ct(right)},{Ct(top + radius)} L {Ct(right)},{Ct(bottom - radius)} A {Ct(radius)},{Ct(radius)} {Ct(90)} {Ct(0)} {Ct(1)} {Ct(right - radius)},{Ct(bottom)} L {Ct(left + radius)},{Ct(bottom)} A {Ct(radius)},{Ct(radius)} {Ct(90)} {Ct(0)} {Ct(1)} {Ct(left)},{Ct(bottom - radius)} L {Ct(left)},{Ct(top + radius)} A {Ct(radius)},{Ct(radius)} {Ct(90)} {Ct(0)} {Ct(1)} {Ct(left + radius)},{Ct(top)} Z"),
                Thickness = thickness,
                ThicknessOnSelection = thickness,
                Color = color,
                ColorOnSelection = Brushes.Orange,
            };
            path.Shape.Fill = Brushes.Transparent;
            _shapes.Add(path);
        }
    }
}
