/*
 * Describes one case: a Guid Id with a separate initialization flag, name, description, favorite
 * flag, owning project and print parameters.
 */
using ScageBusinessLibrary.Print;

namespace ScageBusinessLibrary.Cases;

public interface IScageCase
{
    bool IdInitialized { get; set; }
    Guid Id { get; set; }
    string Name { get; set; }
    string Description { get; set; }
    bool IsFavorite { get; set; }
    IScageProject ScageProject { get; set; }
    IPrintParameters PrintParameters { get; set; }
}
