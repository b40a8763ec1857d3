using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;

namespace DalveNo.DiagramManager;

public class IntersectionLevelsGenerator<TContainer, TLevel>
    where TContainer : IDiagram<TLevel>
    where TLevel : class, IDiagramEntry
{
    /// <summary>
    /// algorithm based on DDA algorithm to find intersections
    /// use sperated function for different direction inertsection (ie Moment and Effort Tranchant)
    /// if for the same direction problem of many intersection
    /// then write your functon in inherited class of this one
    /// </summary>
    private readonly Func<TContainer, TLevel, TLevel, TContainer, TLevel, TLevel, List<double>> _findIntersectionFunc;



    public IntersectionLevelsGenerator(
       Func<TContainer, TLevel, TLevel, TContainer, TLevel, TLevel, List<double>> findIntersectionFunc)
    {
        _findIntersectionFunc = findIntersectionFunc;
    }


    /// <summary>
    /// Checks each pair of diagrams only once, current against later ones, keeping a pointer for
    /// each target so that only target segments near the current segment's level are tested.
    /// </summary>
    public List<IBoundaryDiagramResult> GetIntersectionLevels(List<TContainer> diagramsItems)
    {
        List<IBoundaryDiagramResult> resLevelDiagramItems = new List<IBoundaryDiagramResult>();

        if (diagramsItems == null || diagramsItems.Count == 0)
            return resLevelDiagramItems;

        // Calculate the intersections between the diagrams
        for (int currentDiagramIndex = 0; currentDiagramIndex < diagramsItems.Count; currentDiagramIndex++)
        {
            //l'idée est de ne pas vérifier à chaque fois tous les points pour trouver une intersection avec la diagramme comparée
            TContainer currentDiagram = diagramsItems[currentDiagramIndex];
            List<TContainer> targetsOfCheckingForIntersection = GetTargetDiagrams(currentDiagramIndex, diagramsItems);
            List<int> pointerItems = GetInitialPointerItems(targetsOfCheckingForIntersection.Count);

            for (int currentSection = 0; currentSection < currentDiagram.GetValues().Count - 1; currentSection++)
            {
                //le niveau final : niveau deltaRefIndex+1 ou niveaBBDC on prend la meme chose
                double refLevel = currentDiagram.GetValues()[currentSection + 1].GetZ();
                // Pointers step back one so the target segment that spans the previous lower level
                // is tested again.
                var targetPointer = currentSection == 0 ? pointerItems : CalculationTools2D.GetNewPointersByReducingAnIndex(pointerItems);
                pointerItems = CalculationTools2D.GetNewPointers<TContainer, TLevel>(refLevel, targetsOfCheckingForIntersection, targetPointer, EnumRelativePosition.Below);


                for (int counterTargetDiagram = 0; counterTargetDiagram < targetsOfCheckingForIntersection.Count; counterTargetDiagram++)
                {
                    TContainer targetDiagram = targetsOfCheckingForIntersection[counterTargetDiagram];

                    // Tests the target segments from the previous position up to the one reached
                    // at refLevel.
                    for (int counterTargetVertice = targetPointer[counterTargetDiagram]; counterTargetVertice <= pointerItems[counterTargetDiagram]; counterTargetVertice++)
                    {
                        if (counterTargetVertice + 1 < targetDiagram.GetValues().Count)
                        {
                            //provide coordinates of each section of each diagram to calc the intersection
                            var sectionA1 = currentDiagram.GetValues()[currentSection];
                            var sectionA2 = currentDiagram.GetValues()[currentSection + 1];
                            var sectionB1 = targetDiagram.GetValues()[counterTargetVertice];
                            var sectionB2 = targetDiagram.GetValues()[counterTargetVertice + 1];


                            List<double> zInterItems = _findIntersectionFunc(currentDiagram, sectionA1, sectionA2, targetDiagram, sectionB1, sectionB2);

                            var newDiagramResults = GetNewLevelDiagramResults(zInterItems);
                            resLevelDiagramItems.AddRange(newDiagramResults);
                        }
                    }
                }
            }
        }
        // Sort diagram levels by descending Z
        resLevelDiagramItems.Sort((x, y) => y.Z.CompareTo(x.Z));

        return resLevelDiagramItems;
    }

    private List<IBoundaryDiagramResult> GetNewLevelDiagramResults(List<double> zInterItems)
    {
        List<IBoundaryDiagramResult> resLevelDiagramItems = new List<IBoundaryDiagramResult>();

        foreach (var item in zInterItems)
        {
            IBoundaryDiagramResult? newLevelDiagramItem = new BoundaryDiagramResult()
            {
                Z = item
            };
            resLevelDiagramItems.Add(newLevelDiagramItem);
        }
        return resLevelDiagramItems;
    }

    private List<TContainer> GetTargetDiagrams(int currentDiagramIndex, List<TContainer> diagramsItems)
    {
        var res = new List<TContainer>();
        for (int targetIndex = currentDiagramIndex + 1; targetIndex < diagramsItems.Count; targetIndex++)
        {
            res.Add(diagramsItems[targetIndex]);
        }
        return res;
    }

    private List<int> GetInitialPointerItems(int numberOfDiagrams)
    {
        // Initialize the pointer indices for each diagram
        List<int> pointerIndices = new List<int>();
        for (int i = 0; i < numberOfDiagrams; i++)
            pointerIndices.Add(0);

        return pointerIndices;
    }


}
