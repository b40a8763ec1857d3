using System.Collections.Generic;
using System.Linq;
using UnitsNet;

namespace DalveNo.DiagramManager;

/// <summary>
/// Merges all diagram vertices and the sorted crossing levels top to bottom, like a k-way merge:
/// the last pointer runs over the crossing levels and the others over the diagrams.
/// </summary>
public class OrderLevelService<TContainer, TLevel>
    where TContainer : IDiagram<TLevel>
    where TLevel : class, IDiagramEntry
{
    private List<int> _pointerIndices;
    public List<IBoundaryDiagramResult> GetOrderedLevels(List<TContainer> diagramItems, List<IBoundaryDiagramResult> intersectionLevels)
    {
        List<IBoundaryDiagramResult> resLevelDiagramItems = new List<IBoundaryDiagramResult>();

        if (diagramItems == null || diagramItems.Count == 0)
            return resLevelDiagramItems;

        List<double> nextValues;
        // Initialize variables to track the best level and counter
        double bestLevel = double.MaxValue;
        // Initialize the pointer indices for each diagram
        _pointerIndices = CalculationTools2D.GetInitialPointerItems(diagramItems.Count + 1);
        List<int> sourceDiagramIndexes;
        double bottomLevel = GetBottomLevel(diagramItems);
        int counter = 0;
        // Caps the loop at the total vertex and crossing level count plus one pass, as a limit against never
        // stopping.
        int counterBound = GetCounterBound(diagramItems) + intersectionLevels.Count;
        do
        {
            // Check if the best level is equal to the bottom level
            if (CalculationTools2D.IsSameValue(bestLevel, bottomLevel))
            {
                break; // Exit the loop if the best level is already at the bottom
            }
            counter++;
            // Get values from all diagrams at their current pointer positions           
            nextValues = GetNextValues(diagramItems, intersectionLevels, _pointerIndices);
            // Find the best level (maximum value) from all diagrams
            bestLevel = nextValues.Max();
            // Find the diagram(s) containing the best level
            sourceDiagramIndexes = GetSourceDiagram(bestLevel, nextValues);
            // Add the best level to the ordered list
            resLevelDiagramItems.Add(new BoundaryDiagramResult()
            {
                Z = bestLevel
            });

            // A second copy of the level marks a jump, which GetRelativePosition later reads as
            // Above then Below.
            if (IsRepetedLevelInItsDiagram(bestLevel, sourceDiagramIndexes, diagramItems, _pointerIndices))
            {
                resLevelDiagramItems.Add(new BoundaryDiagramResult()
                {
                    Z = bestLevel
                });
            }

            // Update pointers for all diagrams to move to the next level
            _pointerIndices = GetNewPointers(bestLevel, diagramItems, intersectionLevels, _pointerIndices);
        }
        while (bestLevel >= bottomLevel && counter <= counterBound);

        return resLevelDiagramItems;
    }

    private List<int> GetSourceDiagram(double currentLevel, List<double> nextValuesItems)
    {
        List<int> nextValuesIndexesItems = new List<int>();
        for (int i = 0; i < nextValuesItems.Count; i++)
        {
            if (CalculationTools2D.IsSameValue(currentLevel, nextValuesItems[i]))
            {
                nextValuesIndexesItems.Add(i);
            }
        }
        return nextValuesIndexesItems;
    }

    private bool IsRepetedLevelInItsDiagram(double currentLevel, List<int> sourceDiagramIndexItems, List<TContainer> diagramItems, List<int> pointerIndices)
    {
        bool isRepeted = false;
        foreach (int diagramIndex in sourceDiagramIndexItems)
        {
            if(diagramIndex >= diagramItems.Count)
            {
                continue;  // Skip if diagram index is out of range
            }            
            var diagramActus = diagramItems[diagramIndex].GetValues();

            int nextPointerIndex = pointerIndices[diagramIndex] + 1;
            if (nextPointerIndex < diagramActus.Count)
            {
                double nextCandidateLevel = diagramActus[nextPointerIndex].GetZ();
                // The condition needs nextPointerIndex to be both below Count and above Count - 1,
                // so this loop body never runs and the method always returns false.
                while (nextPointerIndex > (diagramActus.Count - 1) && CalculationTools2D.IsSameValue(currentLevel, nextCandidateLevel))
                {
                    isRepeted = true;                    
                    //update pointer as we have the same level in the same diagram
                    pointerIndices[diagramIndex]++;
                    nextPointerIndex = pointerIndices[diagramIndex] + 1;
                    nextCandidateLevel = diagramActus[nextPointerIndex].GetZ();
                }
            }          
        }
        return isRepeted;
    }

    private int GetCounterBound(List<TContainer> diagramItems)
    {
        int counter = 0;
        foreach (var diagramItem in diagramItems)
        {
            var diagramItemActus = diagramItem.GetValues();
            counter += diagramItemActus.Count;
        }
        return counter;
    }

    private double GetBottomLevel(List<TContainer> diagramItems)
    {
        double bottomLevel = double.MaxValue;

        foreach (var diagramItem in diagramItems)
        {
            var givenLevelDiagrams = diagramItem.GetValues();
            if (givenLevelDiagrams.Count == 0)
                continue; // Skip empty diagrams
            // Empty diagrams are skipped; if all are empty the bottom stays double.MaxValue.
            bottomLevel = System.Math.Min(bottomLevel, givenLevelDiagrams.Min(x => x.GetZ()));
        }

        return bottomLevel;
    }

    /// <summary>
    /// Gets the next value for each diagram based on pointers
    /// </summary>
    private List<double> GetNextValues(List<TContainer> diagramItems, List<IBoundaryDiagramResult> intersectionLevelResults, List<int> pointerIndices)
    {
        // Get the next value for each diagram based on the pointers
        List<double> nextLevelItems = new List<double>();
        for (int diagramIndex = 0; diagramIndex < diagramItems.Count; diagramIndex++)
        {
            var givenLevelDiagrams = diagramItems[diagramIndex].GetValues();

            int pointerIndex = pointerIndices[diagramIndex];
            // Finished diagrams add nothing, so the positions in the returned list no longer match
            // diagram indexes once one diagram ends.
            if (pointerIndex < givenLevelDiagrams.Count)
            {
                //we found the closest level point of the tested diagram
                double nextClosestLevel = givenLevelDiagrams[pointerIndex].GetZ();
                nextLevelItems.Add(nextClosestLevel);
            }
        }

        //on rajoute les intersections recalculées à l'infinie et pas encore ajoutées compte-tenu du niveau testé
        if (intersectionLevelResults.Count > 0 && pointerIndices.Last() < intersectionLevelResults.Count)
        {
            //ajout étape d'intersection dernier pointeur
            double nexLevelOfIntersection = intersectionLevelResults[pointerIndices.Last()].Z;           
            nextLevelItems.Add(nexLevelOfIntersection);
        }

        return nextLevelItems;
    }

    /// <summary>
    /// Updates pointers for all diagrams to move to the next level
    /// </summary>
    private static List<int> GetNewPointers(double currentLevel, List<TContainer> diagramItems, List<IBoundaryDiagramResult> intersectionLevelResults, List<int> pointerItems)
    {
        List<TLevel> giveninLevelDiagrams;
        //1 on déplace les pointés courants des diagrammes de masse à la masse suivante pour les niveaux masses
        for (int diagramIndex = 0; diagramIndex < diagramItems.Count; diagramIndex++)
        {
            var givenInitialDiagram = diagramItems[diagramIndex];
            giveninLevelDiagrams = givenInitialDiagram.GetValues();

            int pointerIndex = pointerItems[diagramIndex];
            if (pointerIndex >= giveninLevelDiagrams.Count)
                continue;
            var nexLevelOfDiagram = giveninLevelDiagrams[pointerIndex].GetZ();

            if (CalculationTools2D.IsSameValue(currentLevel, nexLevelOfDiagram))
            {
                pointerItems[diagramIndex]++;
            }
        }

        //2 on ajoute les niveaux éventuels non répertoriés d'intersection Recalculés
        if (intersectionLevelResults.Count > 0)
        {
            int pointerIntersectionLineIndex = pointerItems.Last();
            if (pointerIntersectionLineIndex <= intersectionLevelResults.Count - 1)
            {
                //ajout étape d'intersection dernier pointeur
                double nexLevelOfIntersection = intersectionLevelResults[pointerIntersectionLineIndex].Z;
                if (CalculationTools2D.IsSameValue(currentLevel, nexLevelOfIntersection))
                {
                    pointerItems[pointerItems.Count - 1]++;
                }
            }
        }

        return pointerItems;
    }

}
