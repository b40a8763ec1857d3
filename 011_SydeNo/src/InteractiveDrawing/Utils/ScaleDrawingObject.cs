/*
 * Draws a vertical Z axis for an IScale: a vertical line, a unit title chosen from the unit
 * system, and a tick with a numeric label every ThickStep from Max downward. Line geometry uses
 * model units, with horizontal positions divided by the scaling factor. Label positions are
 * computed in pixels by multiplying by that factor. The shapes and texts are collected in _shapes
 * and _texts.
 */
using System;
using System.Windows;
using System.Windows.Media;
using SydeNo.InteractiveDrawing.Control;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.ModelUtils;

namespace SydeNo.InteractiveDrawing.Utils
{
    public class ScaleDrawingObject : DrawingObject<IScale>
    {
        private readonly IHasEnumSystem _hasEnumSystem;

        public ScaleDrawingObject(IScale item, IScalingParameters scale, IHasEnumSystem hasEnumSystem) : base(item, scale)
        {
            _hasEnumSystem = hasEnumSystem;
        }

        protected override void Draw()
        {
            // Nothing is drawn when the bounds are reversed, infinite or NaN, so the loop never
            // runs over an invalid range.
            if (Item.ActualMin > Item.ActualMax || Double.IsInfinity(Item.ActualMin) ||
                Double.IsInfinity(Item.ActualMax) || Double.IsNaN(Item.ActualMin) || Double.IsNaN(Item.ActualMax))
            {
                return;
            }
            // The line runs from 0 to Max - Min + ThickStep, one step past the range; with Min 0,
            // Max 237 and step 20 it ends at 257.
            var vertLinePath = new ReactivePath()
            {
                Geometry = new LineGeometry(new Point(10 / _scale.Scale, 0), new Point(10 / _scale.Scale, Item.Max - Item.Min + Item.ThickStep)),
                Thickness = 0.03,
                ThicknessOnSelection = 0.03,
                Color = Brushes.Black,
                ColorOnSelection = Brushes.Black,
            };
            _shapes.Add(vertLinePath);

            var tbTitle = new PositionableTextBlock(1, 10);
            tbTitle.IsBoldOnMouseOver = false;
            tbTitle.AlwaysShowOnDrawing = true;
            tbTitle.Text = "Z (";
            if (_hasEnumSystem.UnitSystem == EnumUnitSystem.Metric)
            {
                tbTitle.Text += "m";
            }
            else
            {
                tbTitle.Text += "ft";
            }
            tbTitle.Text += ")";
            // Measured against a 1000 by 1000 box so DesiredSize gives the text's natural size;
            // the title is then centred on x 0 and lifted above the axis.
            var size = new Size(1000, 1000);
            tbTitle.Measure(size);
            tbTitle.X = -(tbTitle.DesiredSize.Width)/2;
            tbTitle.Y = -(tbTitle.DesiredSize.Height)*2 - 10;
            _texts.Add(tbTitle);

            // Ticks start at Max, not ActualMax, and stop once i falls to ActualMin - ThickStep or
            // below: Max 237, ActualMin 0 and step 20 give labels 237, 217, down to 17 and -3,
            // thirteen in all.
            for (var i = Item.Max; i > Item.ActualMin - Item.ThickStep; i -= Item.ThickStep)
            {
                var horLinePath = new ReactivePath()
                {
                    Geometry = new LineGeometry(new Point(8 / _scale.Scale, Item.Max - i), new Point(12 / _scale.Scale, Item.Max - i)),
                    Thickness = 0.05,
                    ThicknessOnSelection = 0.05,
                    Color = Brushes.Black,
                    ColorOnSelection = Brushes.Black,

                };
                string text;
                if (_hasEnumSystem.UnitSystem == EnumUnitSystem.Metric)
                {
                    text = i.ToString();
                }
                else
                {
                    text = i.ToString();
                }
                

                var tbValue = new PositionableTextBlock(1, 10);
                tbValue.IsBoldOnMouseOver = false;
                tbValue.AlwaysShowOnDrawing = true;
                tbValue.Text = text;
                size = new Size(1000, 1000);
                tbValue.Measure(size);
                // Labels end 5 pixels right of x 0, and their Y converts the tick's model offset
                // to pixels, raised by twice the text height.
                tbValue.X = -(tbValue.DesiredSize.Width)+5;
                tbValue.Y = (Item.Max - i) * _scale.Scale - (tbValue.DesiredSize.Height) * 2;

                _texts.Add(tbValue);
                _shapes.Add(horLinePath);
            }
        }
    }
}
