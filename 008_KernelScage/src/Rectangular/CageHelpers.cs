/*
 * Builds level-by-area diagrams of the reinforcement section that a rectangular cage provides. For
 * the longitudinal bars on one side, each bar is designed, all bar diagrams are brought onto one
 * shared set of levels, areas are summed per level, and the points are sorted from the highest
 * level down. Each transversal zone becomes two points of equal area, one at its upper level and
 * one a zone height below it.
 */
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace KernelScage.Rectangular;

internal static class CageHelpers
{
    public static List<Tuple<Length, Area>> GetCageLongitudinalAvailableSectionDiagram(IRectangularCage cage,
        EnumSide side, Pressure fctd, Pressure fyk, double gammaSUlsFond)
    {
        var listDesign = new Dictionary<IRectangularLongitudinalBarDesign, Dictionary<Length, Area>>();

        foreach (var cageElement in cage.CageElementItems)
        foreach (var longiBar in cageElement.GetLongitudinalBarItems())
            if (longiBar.Side == side)
            {
                IRectangularLongitudinalBarDesign longBarDesign =
                    new RectangularLongitudinalBarDesign(longiBar, cage, fctd, fyk, gammaSUlsFond);
                var sectionDiagram = longBarDesign.Calculate();

                // A live view of the keys, so it also covers levels just copied in from earlier
                // bars.
                var newDiagram = sectionDiagram.Keys;
                // Cross-fills levels in both directions so every stored diagram shares one level
                // set; e.g. bar A at 0 and 2 m and bar B at 1 and 3 m both end with values at 0,
                // 1, 2 and 3 m. Levels match by dictionary key equality, without a tolerance.
                foreach (var diag in listDesign)
                {
                    foreach (var diag2 in diag.Value)
                        if (!sectionDiagram.ContainsKey(diag2.Key))
                            sectionDiagram.Add(diag2.Key, longBarDesign.GetAvailableSection(diag2.Key));

                    foreach (var diag3 in newDiagram)
                        if (!diag.Value.ContainsKey(diag3))
                            diag.Value.Add(diag3, diag.Key.GetAvailableSection(diag3));
                }

                listDesign.Add(longBarDesign, sectionDiagram);
            }

        // Holds one value per bar at each level; no bar on the side gives an empty result.
        Dictionary<Length, Area> sumSectionDiagram = new();
        foreach (var diag in listDesign)
        foreach (var diag2 in diag.Value)
            if (sumSectionDiagram.ContainsKey(diag2.Key))
                sumSectionDiagram[diag2.Key] += diag2.Value;
            else
                sumSectionDiagram.Add(diag2.Key, diag2.Value);


        var listSum = new List<Tuple<Length, Area>>();
        foreach (var tmp in sumSectionDiagram) listSum.Add(Tuple.Create(tmp.Key, tmp.Value));

        listSum = listSum.OrderByDescending(n => n.Item1).ToList();
        return listSum;
    }

    public static List<Tuple<Length, Area>> GetCageTransversalAvailableSectionDiagram(IRectangularCage cage)
    {
        var parametricData = new List<Tuple<Length, Area>>();

        foreach (var cageElement in cage.CageElementItems)
        foreach (var transvZone in cageElement.GetTransversalZoneItems())
        {
            var height = transvZone.GetUpperTransversalLevel();
            var area = transvZone.GetTranversalAvailableSection();
            parametricData.Add(Tuple.Create(height, area));
            parametricData.Add(Tuple.Create(height - cageElement.GetTransversalZoneHeight(transvZone), area));
        }

        return parametricData;
    }
}
