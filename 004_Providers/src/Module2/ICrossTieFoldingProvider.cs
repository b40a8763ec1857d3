/*
 * Lists folding names, either all of them or those for a given bar type, and looks up a cross-tie
 * folding by name.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.SharedCage;

namespace Providers.Module2;

public interface ICrossTieFoldingProvider
{
    List<string> GetFoldings();
    List<string> GetFoldings(IBarType bar);
    ICrossTieFolding GetFoldingByName(string name);
}
