namespace DalveNo.DiagramManager;

/// <summary>
/// One level of a boundary diagram, holding both its positive and negative values.
/// </summary>
public interface IBoundaryDiagramResult
{
  double Z                     //!< Vertical level of the diagram
  {
    get; set;
  }
  double XPos                       //!< Value of the positive diagram at this level
  {
    get; set;
  }
  double XNeg                       //!< Value of the negative diagram at this level
  {
    get; set;
  }
}
