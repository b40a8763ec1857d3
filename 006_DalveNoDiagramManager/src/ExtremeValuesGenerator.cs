/*
 * Walks a list of levels ordered from the top Z down. At each level it reads every diagram's value
 * from the segment under that diagram's pointer, then keeps the smallest negative-side and the
 * largest positive-side value. One pointer per diagram, held in a field, advances as the levels
 * descend. For a level that appears twice, GetRelativePosition decides whether the upper or the
 * lower side of a jump is read. Zero takes part in both comparisons, so XNeg never exceeds 0 and
 * XPos is never below 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;

namespace DalveNo.DiagramManager;
public class ExtremeValuesGenerator<TContainer, TLevel>
    where TContainer : IDiagram<TLevel>
    where TLevel : class, IDiagramEntry
{
    private readonly Func<TContainer, TLevel, double> _getXNeg;
    private readonly Func<TContainer, TLevel, double> _getXPos;

    /// <summary>
    /// Per-diagram vertex index shared by GenerateExtremeValues and GetExtremeValuesAtThisLevel; it
    /// is reset at the start of each GenerateExtremeValues run and only moves forward, which is why
    /// the levels must descend.
    /// </summary>
    List<int> _pointerItems;

    public ExtremeValuesGenerator(Func<TContainer, TLevel, double> getXPos, Func<TContainer, TLevel, double> getXNeg)
    {
        _getXPos = getXPos;
        _getXNeg = getXNeg;
    }

    public ExtremeValuesGenerator(Func<TContainer, TLevel, double> getX)
     : this(getXPos: getX, getXNeg: null)
    {
    }

    /// <summary>
    /// Produces one result per level, in the same order; each entry is the input result object
    /// itself, now with XNeg and XPos set.
    /// </summary>
    public List<IBoundaryDiagramResult> GenerateExtremeValues(List<TContainer> diagramItems, List<IBoundaryDiagramResult> finalOrderedDiagram)
    {
        List<IBoundaryDiagramResult> resLevelDiagramItems = [];
        // Initialize the pointer indices for each diagram
        _pointerItems = CalculationTools2D.GetInitialListPointerItems(diagramItems.Count);

        for (int indexCurrentLevelOfFinalOrderedDiagram = 0; indexCurrentLevelOfFinalOrderedDiagram < finalOrderedDiagram.Count; indexCurrentLevelOfFinalOrderedDiagram++)
        {
            EnumRelativePosition relativePosition = GetRelativePosition(indexCurrentLevelOfFinalOrderedDiagram, finalOrderedDiagram);
           
            resLevelDiagramItems.Add(GetExtremeValuesAtThisLevel(finalOrderedDiagram[indexCurrentLevelOfFinalOrderedDiagram], relativePosition, diagramItems));
            
        }

        return resLevelDiagramItems;
    }



    /// <summary>
    /// In a descending list, a level equal to the one after it is read Above, and one equal to the
    /// one before it is read Below; all others are Single. Example: levels 10, 5, 5, 0 give Single,
    /// Above, Below, Single, so the first 5 reads a jump's upper value and the second 5 its lower
    /// value.
    /// </summary>
    private EnumRelativePosition GetRelativePosition(int itemIndex, List<IBoundaryDiagramResult> finalOrderedDiagram)
    {
        if (itemIndex == 0)
        {
            //les 2 premiers sont les bornes d'intersection
            var previous = finalOrderedDiagram[itemIndex];
            var next = finalOrderedDiagram[itemIndex + 1];
            if (CalculationTools2D.IsSameValue(previous.Z, next.Z))
                return EnumRelativePosition.Above;
            return EnumRelativePosition.Single;
        }
        else
        if (itemIndex == finalOrderedDiagram.Count - 1)
        {
            //les 2 derniers sont les bornes d'intersection
            var previous = finalOrderedDiagram[itemIndex - 1];
            var current = finalOrderedDiagram[itemIndex];
            if (CalculationTools2D.IsSameValue(previous.Z, current.Z))
                return EnumRelativePosition.Below;
            return EnumRelativePosition.Single;
        }
        else
        {
            var previous = finalOrderedDiagram[itemIndex - 1];
            var current = finalOrderedDiagram[itemIndex];
            var next = finalOrderedDiagram[itemIndex + 1];

            if (CalculationTools2D.IsSameValue(previous.Z, current.Z)
                        && CalculationTools2D.IsGreater(current.Z, next.Z))
            {
                return EnumRelativePosition.Below;
            }
            else
            if (CalculationTools2D.IsSmaller(current.Z, previous.Z)
                && CalculationTools2D.IsSameValue(current.Z, next.Z))
            {
                return EnumRelativePosition.Above;
            }
            else
            if (CalculationTools2D.IsSameValue(previous.Z, current.Z)
                && CalculationTools2D.IsSameValue(current.Z, next.Z))
            {
                return EnumRelativePosition.Above;
            }
            else
            {
                return EnumRelativePosition.Single;
            }
        }

    }


    /// <summary>
    /// Returns two lists, index 0 for the negative side and index 1 for the positive side. Each
    /// list is seeded with 0 and then gets one value per diagram when its getter exists, so a
    /// missing getter leaves that list holding only the 0.
    /// </summary>
    private List<List<double>> GetAllValuesAtThisLevel(IBoundaryDiagramResult currentLevel, EnumRelativePosition relativePosition, List<TContainer> diagramItems, List<int> pointerItems, Func<TContainer, TLevel, double> getXPos, Func<TContainer, TLevel, double> getXNeg)
    {

        List<double> ItemsPos = new();
        List<double> ItemsNeg = new();

        ItemsPos.Add(0);
        ItemsNeg.Add(0);

        for (int i = 0; i < diagramItems.Count; i++)
        {
            TContainer currentDiagram = diagramItems[i];
            //récupération grandeur indicée pour la diagramme j
            int indiceCourant = pointerItems[i];
            int indiceProchain = indiceCourant + 1;


            if (_getXNeg != null)
            {
                double valueItemNeg = GetValueOnDiagram(currentLevel, relativePosition, currentDiagram, indiceCourant, indiceProchain, getXNeg);
                ItemsNeg.Add(valueItemNeg);
            }

            if (_getXPos != null)
            {
                double valueItemPos = GetValueOnDiagram(currentLevel, relativePosition, currentDiagram, indiceCourant, indiceProchain, getXPos);
                ItemsPos.Add(valueItemPos);
            }
        }



        return [ItemsNeg, ItemsPos];
    }

    /// <summary>
    /// Pointers must move to this level before values are read, since GetValueOnDiagram takes the
    /// segment that starts at each diagram's pointer.
    /// </summary>
    private IBoundaryDiagramResult GetExtremeValuesAtThisLevel(IBoundaryDiagramResult currentLevel, EnumRelativePosition relativePosition, List<TContainer> diagramItems)
    {
        // Update the pointer indices based on the current level
        _pointerItems = CalculationTools2D.GetNewPointers<TContainer, TLevel>(currentLevel.Z, diagramItems, _pointerItems, relativePosition);


        // Calculate the extreme values for each diagram at the current level
        List<List<double>> ValuesAtThisLevel = GetAllValuesAtThisLevel(currentLevel, relativePosition, diagramItems, _pointerItems, _getXPos, _getXNeg);

        currentLevel.XNeg = ValuesAtThisLevel[0].Min();
        currentLevel.XPos = ValuesAtThisLevel[1].Max();
        return currentLevel;
    }






    /// <summary>
    /// retourne la valeur en bi-dimensionnelle
    /// </summary>
    private double GetValueOnDiagram(IBoundaryDiagramResult currentLevel,
        EnumRelativePosition relativePosition,
        TContainer currentDiagram, int currentIndice, int nextIndice, Func<TContainer, TLevel, double> getValue)
    {
        // At a diagram's last vertex no segment is left, so that vertex's value is held.
        if (nextIndice >= currentDiagram.GetValues().Count)
            return getValue(currentDiagram, currentDiagram.GetValues()[currentIndice]);

        double previousLevel = currentDiagram.GetValues()[currentIndice].GetZ();
        double nextLevel = currentDiagram.GetValues()[nextIndice].GetZ();
        double previousValue = getValue(currentDiagram, currentDiagram.GetValues()[currentIndice]);
        double nextValue = getValue(currentDiagram, currentDiagram.GetValues()[nextIndice]);

        // Two vertices at one level form a jump: Above and Single read the vertex listed first,
        // and Below reads the next one. This matches the pair of equal levels that
        // GetRelativePosition marks.
        if (CalculationTools2D.IsSameValue(previousLevel, nextLevel))
        {
            switch (relativePosition)
            {
                case EnumRelativePosition.Above:
                case EnumRelativePosition.Single:
                    return previousValue;
                case EnumRelativePosition.Below:
                    return nextValue;
            }
        }
        // At an end of the segment the stored value is used directly; otherwise the value is
        // interpolated between the pointer vertex and the next one.
        if (IsThisLevelAtBoundLevel(currentLevel.Z, previousLevel, nextLevel))
            return GetValueAtBound(currentLevel.Z, previousLevel, previousValue, nextValue);
        else
            return CalculationTools2D.GetInterpolatedEffort(currentLevel.Z, currentDiagram, getValue, nextIndice);
    }

    /// <summary>
    /// Called only when z matches one end, so any level not at previousLevel is taken to be at
    /// nextLevel.
    /// </summary>
    private double GetValueAtBound(double z, double previousLevel, double previousValue, double nextValue)
    {
        if (!CalculationTools2D.IsSameValue(z, previousLevel))
            return nextValue;
        return previousValue;
    }

    private bool IsThisLevelAtBoundLevel(double z, double previousLevel, double nextLevel)
    {
        return CalculationTools2D.IsSameValue(z, previousLevel) || CalculationTools2D.IsSameValue(z, nextLevel);
    }

}
