/*
 * Diagram contract returning its entries, each an IDiagramEntry, as a list.
 */
using System.Collections.Generic;

namespace DalveNo.DiagramManager;

public interface IDiagram<T> where T : IDiagramEntry
{
  List<T> GetValues();
}
