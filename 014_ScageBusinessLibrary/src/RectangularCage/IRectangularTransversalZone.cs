/*
 * Rectangular transversal zone inside one element. It holds four getter-only lists: overlapping
 * hoops, hoops, stirrups and cross-ties. It offers two overlap maxima queries, and GetCopy takes
 * the new parent element.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface IRectangularTransversalZone : ITransversalZone
    {
        IRectangularTransversalZone GetCopy(IRectangularCageElement parent);


        IRectangularCage ParentRectangularCage { get; }

        IRectangularCageElement ParentRectangularCageElement { get; }


        List<IHoop> OverlappingHoopItems { get; }

        List<IHoop> HoopItems { get; }

        List<IStirrup> StirrupItems { get; }

        List<ICrossTie> CrossTieItems { get; }

        Length GetMaxOverlappingOverallDiameter();

        Length GetMaxOverlappingMandrel();
    }
}
