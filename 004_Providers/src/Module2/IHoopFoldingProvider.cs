/*
 * Lists folding names, either all or per bar type, and looks up a hoop folding by name.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.SharedCage;

namespace Providers.Module2;

public interface IHoopFoldingProvider
{
    List<string> GetFoldings();
    List<string> GetFoldings(IBarType bar);
    IHoopFolding GetFoldingByName(string name);
}
