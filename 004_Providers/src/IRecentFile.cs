namespace Providers;

/// <summary>
/// An entry in the recent-files list. Only StillExists can be set, so it can be refreshed after a
/// check on disk.
/// </summary>
public interface IRecentFile
{
    string ProjectPath { get; }
    bool IsFavorite { get; }
    /// <summary>
    /// Set to  true if the ProjectPath still has project in it
    /// </summary>
    bool StillExists { get; set; }
}
