/*
 * Carries one envelope level Z with its positive and negative extremes, all NaN until filled.
 */
using UnitsNet;

namespace DalveNo.DiagramManager;

public class BoundaryDiagramResult : IBoundaryDiagramResult
{
    public double Z { get; set; } = double.NaN;
    public double XPos { get; set; } = double.NaN;
    public double XNeg { get; set; } = double.NaN;  
}
