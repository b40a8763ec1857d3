namespace SydeNo.Services
{
    /// <summary>
    /// Temporary files in a writable folder.
    /// </summary>
    public interface ITempFileService
    {
        /// <summary>
        /// A writable temporary folder: the system one, else one under the user's folders, else the current folder.
        /// </summary>
        string GetSafeTempDirectory(string applicationName = "Scage");

        /// <summary>
        /// A unique file name with the given prefix and extension.
        /// </summary>
        string GenerateTempFileName(string prefix, string extension);

        /// <summary>
        /// A unique file path in the safe temporary folder.
        /// </summary>
        string GenerateTempFilePath(string prefix, string extension, string applicationName = "Scage");

        /// <summary>
        /// Deletes the files matching the pattern older than the given age; returns how many were deleted.
        /// </summary>
        int CleanupOldTempFiles(string pattern, int olderThanMinutes = 5, string applicationName = "Scage");

        /// <summary>
        /// Whether a file can be written in the folder.
        /// </summary>
        bool IsDirectoryWritable(string directoryPath);
    }
}
