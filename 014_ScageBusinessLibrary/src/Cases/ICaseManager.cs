/*
 * Contract for holding the case list, tracking the current case, adding and deleting cases, and
 * exposing separate favorite and non-favorite views.
 */
using Unity;

namespace ScageBusinessLibrary.Cases;

public interface ICaseManager
{
    IEnumerable<IScageCase> FavoriteCases { get; }
    IEnumerable<IScageCase> NotFavoriteCases { get; }
    IList<IScageCase> Cases { get; set; }
    IScageCase CurrentCase { get; set; }
    void Add(IScageCase scageCase);
    void Delete(IScageCase scageCase);
}
