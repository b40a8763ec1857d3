using System.Collections.Generic;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.Shared
{
    /// <summary>
    /// The catalogue of bar types, looked up by name.
    /// </summary>
    public interface IBarTypeProvider
    {
        List<string> GetBarTypes();
        IBarType GetBarTypeByName(string name);
    }
}
