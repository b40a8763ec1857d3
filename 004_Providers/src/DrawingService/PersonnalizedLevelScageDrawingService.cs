/*
 * Builds the drawing of a rectangular cage section at one chosen level, taking the cage and the
 * level from a tuple model. Concreting columns come first, then the transversal reinforcement of
 * the zone that contains the level. The longitudinal bar circles of every group and bed on both
 * sides follow, all in list order.
 */
using System;
using System.Collections.Generic;
using ScageBusinessLibrary.RectangularCage;
using SydeNo.InteractiveDrawing.Utils;
using IScageProject = ScageBusinessLibrary.IScageProject;
using UnitsNet;
using UnitsNet.Units;
using ScageBusinessLibrary.SharedCage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Options;
using CommonServiceLocator;

namespace Providers.DrawingService
{

    /// <summary>
    /// Classe pour dessiner un fût à une altitude bien spécifique
    /// </summary>
    public class PersonnalizedLevelScageDrawingService : DrawingService<Tuple<IRectangularCage, Length>, IScageProject>
    {
        private Length Level => _model.Item2;
        private IRectangularCage Cage => _model.Item1;
        public override IEnumerable<IDrawingObject> GetDrawingObjects()
        {
            var listObject = new List<IDrawingObject>();

            foreach (var column in Cage.ConcretingColumnItems)
            {
                listObject.Add(new ConcretingColumnDrawer(column, _scale,_hasEnumSystem));
            }

            // The search stops at the first cage element that has a transversal zone at the level.
            // If none does, no hoops, stirrups or cross ties are drawn, only the columns and bars.
            IRectangularTransversalZone? findTransversalZone = null;
            foreach (var item in Cage.CageElementItems)
            {
                findTransversalZone = item.FindTransversalZoneAtLevel(Level);
                if (findTransversalZone != null)
                {
                    break;
                }
            }

            if (findTransversalZone != null)
            {
                foreach (var overlappingHoop in findTransversalZone.OverlappingHoopItems)
                {
                    listObject.Add(new HoopDrawer(overlappingHoop, _scale, _hasEnumSystem));
                }

                foreach (var hoop in findTransversalZone.HoopItems)
                {
                    listObject.Add(new HoopDrawer(hoop, _scale, _hasEnumSystem));
                }

                foreach (var stirrup in findTransversalZone.StirrupItems)
                {
                    // Stirrups and cross ties also need the zone and the section geometry from the
                    // context's calculation parameters.
                    listObject.Add(new StirrupDrawer(stirrup, findTransversalZone,
                        _context.CalculationParameters.RectangularSectionGeometry, _scale, _hasEnumSystem));
                }

                foreach (var crossTie in findTransversalZone.CrossTieItems)
                {
                    listObject.Add(new CrossTieDrawer(crossTie, findTransversalZone,
                        _context.CalculationParameters.RectangularSectionGeometry, _scale, _hasEnumSystem));
                }
            }

            // For each group, numbered from 1 via i + 1, every bed from 1 to the maximum is
            // generated on the Right and then the Left side. A bed with no bar at the level yields
            // no circle.
            for (int i = 0; i < Cage.BarGroupPositionItems.Count; i++)
            {
                for (int j = 1; j <= RectangularCage.MaxNumberOfBedPerSize; j++)
                {
                    var barGroup = Cage.BarGroupPositionItems[i];

                    // Généré le group: plein pleine face vue
                    var levelBarGroupGeneratorTop = new LevelBarGroupGenerator(barGroup, Cage, Level,
                        EnumSide.Right, j, _scale, i + 1);

                    listObject.AddRange(levelBarGroupGeneratorTop.GetDrawers());

                    // Généré le group: plein pleine vue
                    var levelBarGroupGeneratorBottom = new LevelBarGroupGenerator(barGroup, Cage, Level,
                        EnumSide.Left, j, _scale, i + 1);
                    // The Left generator also adds the group's position marker, so that marker is
                    // emitted once per bed.
                    listObject.AddRange(levelBarGroupGeneratorBottom.GetDrawers());
                }
            }

            return listObject;
        }
    }
}
