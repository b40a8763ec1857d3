using System.Collections.Generic;

namespace ScageBusinessLibrary.CircularCage
{
    /// <summary>
    /// The catalogue of ring foldings of circular cages.
    /// </summary>
    public interface IRingFoldingProvider
    {
        IRingFolding GetFirstFolding();
        List<string> GetFoldings();
        IRingFolding GetFoldingByName(string name);
    }
}
