/*
 * Transversal zone of a circular cage element, with a settable bar count and a read-only ring.
 * GetCopy takes the new parent element.
 */
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.CircularCage;

public interface ICircularTransversalZone : ITransversalZone, ICageElementChild
{
    ICircularCage ParentCircularCage { get; }
    ICircularCageElement ParentCircularCageElement { get; }

    int NumberOfBars { get; set; }
    IRing Ring { get; }

    ICircularTransversalZone GetCopy(ICircularCageElement parent);
}
