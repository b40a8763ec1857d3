/*
 * Draws one longitudinal bar of a circular section as a circle, placed by its polar angle and its
 * edge distance from the section outline. The circle's size follows the option that picks the
 * overall or the nominal diameter. The circle is positioned relative to the middle of the scaled
 * canvas, the same centre the section outline drawer uses.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Common;
using CommonServiceLocator;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.SharedCage;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;

namespace Providers.DrawingService.CircularSection;

internal class CircularBarItemDrawer : DrawingObject<IPositionedBarType>
{
    private readonly ICircularSectionGeometry _circularSectionGeometry;
    private readonly Brush _color;

    internal CircularBarItemDrawer(IPositionedBarType item, ICircularSectionGeometry circularSectionGeometry, IScalingParameters scale, Brush color) :
        base(item, scale)
    {
        _toolTip = new DrawingToolTip(item.BarType.Name);
        _circularSectionGeometry = circularSectionGeometry;
        _color = color;
    }

    protected override void Draw()
    {
        // The option file decides which diameter represents the bar; the value is in centimetres,
        // the same unit as the section diameter it is combined with below.
        var diameterUsedForSteelBarRepresentation = ServiceLocator.Current.GetInstance<IOptionFile>().DiameterUsedForSteelBarRepresentation == EnumDiameterSteelBarRepresentation.OverallDiameter ? Item.BarType.OverallDiameter.Centimeters : Item.BarType.NominalDiameter.Centimeters;
        // A bar type with no overall diameter, or with an unknown angle or a zero (not set) edge
        // distance, is not drawn.
        var isSectionExist = Item.BarType.OverallDiameter.Centimeters > 0;
        if (!isSectionExist || double.IsNaN(Item.PolarAngle.Degrees) || Item.EdgeDistance.Centimeters == 0)
            return;

        var diameterTrue = isSectionExist ? diameterUsedForSteelBarRepresentation / 2 : 0.5;
        
        // Angle 0 points straight up and grows clockwise: x adds the sine and y subtracts the
        // cosine because canvas y grows downward. Example: a 100 cm section, a 5 cm edge distance
        // and a 1 cm bar radius put the centre 50 - 5 - 1 = 44 cm from the middle. At 90° the
        // centre is (XScale/2 + 44, YScale/2).
        var xStart = _scale.XScale / 2 + (_circularSectionGeometry.Diameter.Centimeters / 2 - Item.EdgeDistance.Centimeters - diameterTrue) * Math.Sin(Item.PolarAngle.Degrees.ToRadians());
        var yStart = _scale.YScale / 2 - (_circularSectionGeometry.Diameter.Centimeters / 2 - Item.EdgeDistance.Centimeters - diameterTrue) * Math.Cos(Item.PolarAngle.Degrees.ToRadians());

        var longitudinalBar = new ReactivePath
        {
            Geometry = new EllipseGeometry(new Point(xStart, yStart), diameterTrue, diameterTrue),
            Thickness = 1,
            ThicknessOnSelection = 1,
            Color = _color,
            ColorOnSelection = Brushes.Orange,
        };
        _shapes.Add(longitudinalBar);
    }
}
