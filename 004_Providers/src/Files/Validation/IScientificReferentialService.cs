namespace Providers.Files.Validation;

using ScageBusinessLibrary;
using ScageBusinessLibrary.Validation;

/// <summary>
/// Provides file system operations for scientific referential files (.scgref).
/// Separated from <see cref="IScientificReferentialValidator"/> to maintain
/// single responsibility: this interface handles I/O, the validator handles logic.
/// </summary>
public interface IScientificReferentialService
{
    /// <summary>
    /// Extracts the current project's scientific values and returns them as a referential.
    /// </summary>
    /// <param name="scageFile">The current project.</param>
    /// <param name="originalProjectFile">Path to the original .scg file (for hash and filename).</param>
    ScientificReferential ExtractCurrent(IScageFile scageFile, string originalProjectFile = null);

    /// <summary>
    /// Re-extracts the current project values and stamps them as the official referential.
    /// </summary>
    /// <param name="scageFile">The current project.</param>
    /// <param name="sealedBy">Identifier of who is sealing (user name, technician ID).</param>
    ScientificReferential SealReferential(IScageFile scageFile, string sealedBy);

    /// <summary>
    /// Writes a referential to a .scgref file.
    /// </summary>
    void WriteReferential(ScientificReferential referential, string path);

    /// <summary>
    /// Loads a referential from a .scgref file.
    /// </summary>
    ScientificReferential LoadReferential(string scgrefPath);

    /// <summary>
    /// Loads the referential associated with the given project (same base filename + .scgref).
    /// Returns null if no referential file exists.
    /// </summary>
    ScientificReferential LoadReferential(IScageFile scageFile);

    /// <summary>
    /// Returns the path to the .scgref file associated with the given project.
    /// </summary>
    string GetReferentialPath(IScageFile scageFile);

    /// <summary>
    /// Checks whether a .scgref file exists for the given project.
    /// </summary>
    bool HasReferential(IScageFile scageFile);

    /// <summary>
    /// Compares the current project against its referential.
    /// Convenience method that loads the referential and delegates to the validator.
    /// Returns a report with no mismatches if no referential exists.
    /// </summary>
    ReferentialComparisonReport ValidateAgainstReferential(IScageFile scageFile);
}
