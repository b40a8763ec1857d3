/*
 * Builds the drawing objects for one bed of one bar group on one side of a rectangular cage
 * section. GetDrawers resets three layer lists and calls Generate. Generate computes the bed's
 * vertical offset and places up to four bar circles, two in each column of the group, through
 * AddPositionDrawer. AddPositionDrawer files each circle into a layer according to the colour the
 * subclass returns. The layers are then concatenated, followed by a group marker on the Left side
 * and one marker per detected bar overlap.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary;
using SydeNo.InteractiveDrawing.Utils;
using ScageBusinessLibrary.Shared;
using UnitsNet;
using ScageBusinessLibrary.Options;
using CommonServiceLocator;

namespace Providers.DrawingService
{
    /// <summary>
    /// Classe responsable du dessin d'un groupe de barres.
    /// </summary>
    internal abstract class GroupGenerator
    {
        protected readonly IBarGroupPosition _position;
        protected readonly IRectangularCage _cage;
        protected readonly EnumSide _side;
        private readonly IScalingParameters _scale;
        private readonly int _groupNumber;
        private readonly int _bedNumber;
        /// <summary>
        /// Layer buckets: LightGray circles, Gray circles, then every other colour. They stay null
        /// until GetDrawers creates them, so Generate and AddPositionDrawer must only run from
        /// there.
        /// </summary>
        private List<DrawingObject<IBarGroupPosition>>? _firstItemsToDraw;
        private List<DrawingObject<IBarGroupPosition>>? _secondItemsToDraw;
        private List<DrawingObject<IBarGroupPosition>>? _thirdItemsToDraw;

        protected abstract Length GetUpperLevel();
        protected abstract Length GetLowerLevel();
        /// <summary>
        /// The returned brush also picks the layer in AddPositionDrawer, so LightGray or Gray puts
        /// a bar before the highlighted ones in the list.
        /// </summary>
        protected abstract SolidColorBrush GetPositionColor(IRectangularLongitudinalBar bar);

        protected GroupGenerator(IBarGroupPosition position, IRectangularCage cage, EnumSide side, int bedNumber, IScalingParameters scale, int groupNumber)
        {
            _position = position;
            _cage = cage;
            _side = side;
            _scale = scale;
            _groupNumber = groupNumber;
            _bedNumber = bedNumber;
        }

        /// <summary>
        /// Returns the circles in layer order, then the group marker (Left side only), then the
        /// overlap markers. The lists are recreated on each call, so calling twice does not
        /// duplicate circles.
        /// </summary>
        internal List<DrawingObject<IBarGroupPosition>> GetDrawers()
        {
            var items = new List<DrawingObject<IBarGroupPosition>>();

            _firstItemsToDraw = new List<DrawingObject<IBarGroupPosition>>();
            _secondItemsToDraw = new List<DrawingObject<IBarGroupPosition>>();
            _thirdItemsToDraw = new List<DrawingObject<IBarGroupPosition>>();

            // Génère la liste des zones graphiques à dessiner
            Generate();
            // Classe en fonction de l'ordre pour qu'ils soient dessinés dans le bon ordre

            items.AddRange(_firstItemsToDraw);
            items.AddRange(_secondItemsToDraw);
            items.AddRange(_thirdItemsToDraw);

            if (_side == EnumSide.Left)
            {
                items.Add(new PositionMarkerDrawer(_position, _cage, _scale, _groupNumber));
            }

            //Ajoute les zones de détection de collision
            foreach (var overlap in GetOverlaps())
            {
                items.Add(new OverlapMarkerDrawer(_position, overlap, _scale));
            }

            return items;
        }

        /// <summary>
        /// Détecte les collisions entre les armatures longitudinales dans un groupe
        /// </summary>
        private IEnumerable<BarOverlap> GetOverlaps()
        {
            // Overlaps are searched among bars of the same side, bed and level range as the ones
            // Generate draws.
            var bars = _position.GetPositionedBars(_side, _bedNumber, GetUpperLevel(), GetLowerLevel());

            return BarOverlapDetector.Detect(bars, CageOverlapChecker.DefaultTolerance);
        }

        private void Generate()
        {
            // On the Left side y starts at 0 and grows; on the Right side it starts at the inner
            // thickness and shrinks, so the two sides stack from opposite faces.
            double y = _side == EnumSide.Right ? _cage.GetInnerThickness().Centimeters : 0;
            double radiusYAndNextY = 0;
            Func<double, double, double> yBarFunction;
            if (_side == EnumSide.Right)
            {
                yBarFunction = SoustractValues;
            }
            else
            {
                yBarFunction = AddValues;
            }

            // Each bed before the requested one moves y by that bed's largest group length plus
            // the minimum bed spacing. For example, Left side, bed 3, lengths 2.5 and 2.0 and
            // spacing 1.5 give y = 7.5. A bed number of 0 or above the maximum leaves y at the
            // face.
            if (_bedNumber > 0 && _bedNumber <= RectangularCage.MaxNumberOfBedPerSize)
            {
                for (int i = 1; i < _bedNumber; i++)
                {
                    var maxGroupLength = _cage.GetMaxGroupLength(_side, i).Centimeters;
                    y = yBarFunction(y, maxGroupLength);
                    y = yBarFunction(y, _cage.CageProperties.MinimumDistanceBetweenBarBeds.Centimeters);
                }
            }

            // The order must hold at least four entries. The first two go in the column at the
            // group's left edge, and the last two in the column at left edge plus group width.
            var positions = BarGroupPosition.GetPositionningOrder(_side);
            var upperLevel = GetUpperLevel();
            var lowerLevel = GetLowerLevel();

            var x = _position.LeftPosition.Centimeters;
            var bar = _position.GetLongitudinalBarWithMaxOverallDiameter(positions[0], _side, _bedNumber, upperLevel, lowerLevel);
            if (bar != null)
            {
                // The first bar touches the bed line at y. After the call, radiusYAndNextY holds
                // the diameter returned by AddPositionDrawer, not a coordinate.
                radiusYAndNextY = yBarFunction(y, bar.BarType.OverallDiameter.Centimeters / 2);
                radiusYAndNextY = AddPositionDrawer(x, radiusYAndNextY, bar);
            }

            bar = _position.GetLongitudinalBarWithMaxOverallDiameter(positions[1], _side, _bedNumber, upperLevel, lowerLevel);
            if (bar != null)
            {
                // The second bar is stacked after the first. Left side, y = 0, first diameter 2.0
                // and second overall diameter 1.6 give a centre at 2.0 + 0.8 = 2.8. With no first
                // bar in this column the offset is 0.
                var radiusYAndNext2Y = yBarFunction(y, radiusYAndNextY + bar.BarType.OverallDiameter.Centimeters / 2);
                AddPositionDrawer(x, radiusYAndNext2Y, bar);
            }


            x = _position.LeftPosition.Centimeters + _position.GetGroupWidth(_side, _bedNumber).Centimeters;

            bar = _position.GetLongitudinalBarWithMaxOverallDiameter(positions[2], _side, _bedNumber, upperLevel, lowerLevel);
            if (bar != null)
            {
                radiusYAndNextY = yBarFunction(y, bar.BarType.OverallDiameter.Centimeters / 2);
                radiusYAndNextY = AddPositionDrawer(x, radiusYAndNextY, bar);
            }

            bar = _position.GetLongitudinalBarWithMaxOverallDiameter(positions[3], _side, _bedNumber, upperLevel, lowerLevel);
            if (bar != null)
            {
                var radiusYAndNext2Y = yBarFunction(y, radiusYAndNextY + bar.BarType.OverallDiameter.Centimeters / 2);
                AddPositionDrawer(x, radiusYAndNext2Y, bar);
            }

        }

        /// <summary>
        /// Adds one circle and returns the diameter it used, which Generate uses to stack the next
        /// bar.
        /// </summary>
        private double AddPositionDrawer(double centerX, double centerY, IRectangularLongitudinalBar bar)
        {
            // The option file, read through the service locator on every call, chooses the overall
            // or nominal diameter for both the circle size and the returned spacing.
            var diametre = CommonServiceLocator.ServiceLocator.Current.GetInstance<IOptionFile>().DiameterUsedForSteelBarRepresentation == EnumDiameterSteelBarRepresentation.OverallDiameter ? bar.BarType.OverallDiameter.Centimeters : bar.BarType.NominalDiameter.Centimeters;

            // A zero or negative diameter adds nothing and returns 0, so the next bar in the
            // column is placed as if this one were absent.
            var drawDiameter = diametre > 0;
            if (!drawDiameter)
            {
                return 0;
            }

            var radius = drawDiameter ? diametre / 2 : 0.5;
            var color = GetPositionColor(bar);
            if (color.Equals(Brushes.LightGray))
            {
                _firstItemsToDraw.Add(new PositionDrawer(_position, centerX, centerY, radius, drawDiameter, bar.BarType.Name, color, _scale));
            }
            else if (color.Equals(Brushes.Gray))
            {
                _secondItemsToDraw.Add(new PositionDrawer(_position, centerX, centerY, radius, drawDiameter, bar.BarType.Name, color, _scale));
            }
            else
            {
                _thirdItemsToDraw.Add(new PositionDrawer(_position, centerX, centerY, radius, drawDiameter, bar.BarType.Name, color, _scale));
            }

            return diametre;
        }

        private double AddValues(double a, double b)
        {
            return a + b;
        }

        private double SoustractValues(double a, double b)
        {
            return a - b;
        }
    }
}
