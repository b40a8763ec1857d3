/*
 * Lists folding names, either all or per bar type, and looks up a stirrup folding by name.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.SharedCage;

namespace Providers.Module2;

public interface IStirrupFoldingProvider
{
    List<string> GetFoldings();
    List<string> GetFoldings(IBarType bar);
    IStirrupFolding GetFoldingByName(string name);
}
