/*
 * Holds the numeric helpers shared by the diagram services: tolerance comparisons, linear
 * interpolation along a segment, and the crossing level of two segments. It also builds pointer
 * lists that track, for each diagram, which vertex the current level has reached. Pointer updates
 * return a new list, so callers must reassign the result rather than expect the passed list to
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;

namespace DalveNo.DiagramManager;

public static class CalculationTools2D
{
    /// <summary>
    /// valeur de tolérance pour la comparaison de doubles.
    /// </summary>
    public static double ToleranceDouble = 1e-12;

    /// <summary>
    /// Interpolates the value at level between vertex i-1 and vertex i of the diagram, so i must be
    /// at least 1 and the two vertices must differ in Z. Example: Z 10 with value 4 and Z 0 with
    /// value 8 give, at level 5, 4 + 4 * (5 - 10) / (0 - 10) = 6. A level outside the two Z values
    /// is extrapolated along the same line.
    /// </summary>
    internal static double GetInterpolatedEffort<TContainer, TLevel>(double level, TContainer calculationLevelItems, Func<TContainer, TLevel, double> getValue, int i)
        where TContainer : IDiagram<TLevel>
        where TLevel : class, IDiagramEntry
    {
        double effA1 = getValue.Invoke(calculationLevelItems, calculationLevelItems.GetValues()[i - 1]);
        double effA2 = getValue.Invoke(calculationLevelItems, calculationLevelItems.GetValues()[i]);
        return effA1 + (effA2 - effA1) * (level - calculationLevelItems.GetValues()[i - 1].GetZ()) / (calculationLevelItems.GetValues()[i].GetZ() - calculationLevelItems.GetValues()[i - 1].GetZ());
    }

    /// <summary>
    /// Treats segments A and B as infinite lines z = slope * m + origin and returns the level where
    /// they cross; callers must still check that this level lies inside both segments. Example: A
    /// from (m 0, z 0) to (m 2, z 2) has slope 1 and origin 0; B from (m 0, z 2) to (m 2, z 0) has
    /// slope -1 and origin 2. The last branch then gives (2 - 0) / (1 + 1) = 1.
    /// </summary>
    internal static double GetIntersectionLevel(double zA1, double mA1, double zA2, double mA2, double zB1, double mB1, double zB2, double mB2)
    {
        double zInter;

        bool isHorizontalSlopeMA = false;
        bool isHorizontalSlopeMB = false;
        bool isVerticalSlopeA = false;
        bool isVerticalSlopeB = false;
        double slopeMA = double.NaN;
        double slopeMB = double.NaN;
        double originMA = double.NaN;
        double originMB = double.NaN;

        // A segment whose two values match within tolerance has constant m, so it is flagged
        // instead of given a slope that would divide by nearly zero; a segment with equal levels
        // is flagged the same way.
        if (Math.Abs(mA1 - mA2) < ToleranceDouble)
            isHorizontalSlopeMA = true;
        else
          if (Math.Abs(zA1 - zA2) < ToleranceDouble)
            isVerticalSlopeA = true;
        else
        {
            slopeMA = (zA1 - zA2) / (mA1 - mA2);
            originMA = (zA1) - slopeMA * mA1;
        }

        if (Math.Abs(mB1 - mB2) < ToleranceDouble)
            isHorizontalSlopeMB = true;
        else
          if (Math.Abs(zB1 - zB2) < ToleranceDouble)
            isVerticalSlopeB = true;
        else
        {
            slopeMB = (zB1 - zB2) / (mB1 - mB2);
            originMB = (zB1) - slopeMB * mB1;
        }



        if (isHorizontalSlopeMA && isHorizontalSlopeMB)
            zInter = double.NaN; //cas bord de la zone verticale avec une ligne très longue horizontale
        else
        if (isHorizontalSlopeMA)
        {
            double mNiveauA = mA1;
            zInter = slopeMB * mNiveauA + originMB;
        }
        else
        if (isHorizontalSlopeMB)
        {
            double mNiveauB = mB1;
            zInter = slopeMA * mNiveauB + originMA;
        }
        else
        if (Math.Abs(slopeMA - slopeMB) < ToleranceDouble)
        {
            // Parallel lines: a non-zero slope yields zA1 plus the segment's height, which is
            // never strictly inside A's Z range, so IsLevelInsideInterval discards it.
            if (slopeMA.Equals(0))
                zInter = zA1;
            else
                zInter = zA1 + Math.Abs(zA1 - zA2); //equivalent of infinity
        }
        else
        if (isVerticalSlopeA)
            zInter = zA1;
        else
        if (isVerticalSlopeB)
            zInter = zB1;
        else if (slopeMA == 0)
        {
            zInter = zA1;
        }
        else
            zInter = (originMB - slopeMB / slopeMA * originMA) / (1.0 - slopeMB / slopeMA);

        return zInter;
    }

    /// <summary>
    /// Copies the list and lowers every pointer by one, leaving the input untouched; a pointer at 0
    /// becomes -1.
    /// </summary>
    internal static List<int> GetNewPointersByReducingAnIndex(List<int> targetPointerItems)
    {
        List<int> newPointerItems = new List<int>(targetPointerItems);
        for (int i = 0; i < newPointerItems.Count; i++)
            newPointerItems[i]--;

        return newPointerItems;
    }

    /// <summary>
    /// True only when zinter lies strictly between both pairs of ends; each product is negative
    /// exactly when the level sits between its two ends. A level equal to an end, or NaN, gives
    /// false. Example: 5 against 0 and 10 gives 5 * -5 = -25, so it is inside.
    /// </summary>
    internal static bool IsLevelInsideInterval(double zinter, double zA1, double zA2, double zB1, double zB2)
    {
        if (!((zinter - zA1) * (zinter - zA2) < 0) || !((zinter - zB1) * (zinter - zB2) < 0))
            return false;

        return true;
    }

    /// <summary>
    /// Absolute tolerance: above about ten thousand, adjacent doubles are already further apart
    /// than 1e-12, so there only exact equality passes.
    /// </summary>
    public static bool IsSameValue(double a, double b)
    {
        return Math.Abs(a - b) < ToleranceDouble;
    }

    /// <summary>
    /// Strict, with no tolerance; combine it with IsSameValue, as the OrEqual forms do, when
    /// near-equal values must count as equal.
    /// </summary>
    public static bool IsGreater(double a, double b)
    {
        return a - b > 0;
    }

    public static bool IsSmaller(double a, double b)
    {
        return a - b < 0;
    }

    public static bool IsGreaterOrEqual(double a, double b)
    {
        return IsSameValue(a, b) || IsGreater(a, b);
    }

    public static bool IsSmallerOrEqual(double a, double b)
    {
        return IsSameValue(a, b) || IsSmaller(a, b);
    }

    /// <summary>
    /// Starts every diagram at its first vertex.
    /// </summary>
    internal static List<int> GetInitialPointerItems(int numberOfDiagrams)
    {
        // Initialize the pointer indices for each diagram
        List<int> pointerItems = new List<int>();
        for (int i = 0; i < numberOfDiagrams; i++)
            pointerItems.Add(0);

        return pointerItems;
    }

    /// <summary>
    /// Gives the same result as GetInitialPointerItems; the extreme-value pass uses this name.
    /// </summary>
    internal static List<int> GetInitialListPointerItems(int numberOfDiagrams)
    {
        // Initialize the pointer indices for each diagram
        List<int> pointerItems = new List<int>();
        for (int i = 0; i < numberOfDiagrams; i++)
            pointerItems.Add(0);

        return pointerItems;
    }

    /// <summary>
    /// For each diagram, scans forward from its pointer to the first vertex at currentLevel and
    /// moves the pointer there; Below moves it one vertex further, clamped to the last. Diagrams
    /// with no vertex at the level keep their pointer. Example: Z values 10, 5, 5, 0, pointer 0,
    /// level 5: Above and Single give 1, Below gives 2.
    /// </summary>
    internal static List<int> GetNewPointers<TContainer, TLevel>(double currentLevel, List<TContainer> diagramItems, List<int> pointerItems, EnumRelativePosition relativeTargetPosition)
                where TContainer : IDiagram<TLevel>
        where TLevel : class, IDiagramEntry
    {
        // Update the pointer indices based on the current level
        List<int> newPointerItems = new List<int>(pointerItems);

       
            for (int i = 0; i < diagramItems.Count; i++)
            {
                var currentDiagramItems = diagramItems[i].GetValues();
                for (int j = newPointerItems[i]; j < currentDiagramItems.Count; j++)
                {
                    double zA = currentDiagramItems[j].GetZ();
                   
                    if (IsSameValue(currentLevel, zA))
                    {
                        switch (relativeTargetPosition)
                        {
                            case EnumRelativePosition.Above: 
                                newPointerItems[i] = System.Math.Min(j, currentDiagramItems.Count - 1);
                                break;
                            case EnumRelativePosition.Below:
                                newPointerItems[i] = System.Math.Min(j + 1, currentDiagramItems.Count - 1);
                                break;
                            case EnumRelativePosition.Single:
                            default:
                                newPointerItems[i] = System.Math.Min(j, currentDiagramItems.Count - 1);
                                break;
                        }
                        // Stops at the first match, so for a repeated level the first of the equal
                        // vertices is the one taken.
                        break;
                    }
                }
            }

        return newPointerItems;
    }

    /// <summary>
    /// Effectue une interpolation linéaire pour un point entre deux extremums
    /// </summary>
    /// <param name="x">coordonnée d'effort ou moment du point d'interpolation</param>
    /// <param name="xA">moment ou effort à la première extrémité</param>
    /// <param name="yA">niveau de charge de la première extrémité</param>
    /// <param name="xB">moment ou effort à la deuxième extrémité</param>
    /// <param name="yB">niveau de charge de la deuxième extrémité</param>
    public static double GetInterpolatedValue(double x, double xA, double yA, double xB, double yB)
    {
        // Equal xA and xB divide by zero, giving an infinite or NaN result rather than an
        // exception.
        return yA + (yB - yA) * (x - xA) / (xB - xA);
    }

}
