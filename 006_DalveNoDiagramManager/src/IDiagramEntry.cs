namespace DalveNo.DiagramManager;

/// <summary>
/// Interface describing a diagram's entry.
/// </summary>
public interface IDiagramEntry
{
  /// <summary>
  /// Returns the vertical level of the entry
  /// </summary>
  double GetZ();
}
