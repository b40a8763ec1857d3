using System;
using System.Diagnostics;
using System.IO;
using CommonServiceLocator;
using SydeNo.Logging;

namespace Providers.Files.Results
{
    /// <summary>
    /// Resolves the ".scr" (result) file path associated with a project file.
    /// When the project has no file path (e.g. new project not yet saved),
    /// results are written to a per-process temporary file until the project is saved.
    /// </summary>
    public static class ResultFilePathResolver
    {
        private static readonly object _lock = new object();
        private static string _tempScrPath;

        /// <summary>
        /// Returns the path where results should be read / written for the given project file.
        /// The returned path is stable for the current session, so results written before Save
        /// remain accessible after the file path is assigned.
        /// </summary>
        public static string GetResultFilePath(string projectFilePath)
        {
            // A path that is set but whose file does not exist yet still falls back to the temp
            // file.
            if  (!string.IsNullOrEmpty(projectFilePath) && File.Exists(projectFilePath))
                return BuildScrPathFromProject(projectFilePath);

            return GetOrCreateTempPath();
        }

        /// <summary>
        /// Migrates any results currently stored in the given temp ".scr" file (if any)
        /// into the ".scr" file located next to the freshly saved project file.
        /// No-op if the project file is unchanged or no temp results exist.
        /// </summary>
        public static void MigrateResults(string oldProjectFilePath, string newProjectFilePath)
        {
            if (string.IsNullOrEmpty(newProjectFilePath)) return;

            lock (_lock)
            {
                // Resolving the old path with the same rule as readers means the data is copied
                // from where it was actually written.
                var oldScrPath = GetResultFilePath(oldProjectFilePath);
                var newScrPath = BuildScrPathFromProject(newProjectFilePath);

                // Paths are compared case-insensitively, as Windows paths are.
                if (string.Equals(oldScrPath, newScrPath, StringComparison.OrdinalIgnoreCase)) return;
                if (!File.Exists(oldScrPath)) return;

                try
                {
                    // The copy overwrites any existing .scr file next to the new project.
                    File.Copy(oldScrPath, newScrPath, true);

                    // Only the session temp file is deleted; a previous project's .scr is left in
                    // place after a Save As.
                    if (IsCurrentTempPath(oldScrPath))
                    {
                        TryDelete(oldScrPath);
                        _tempScrPath = null;
                    }
                }
                catch (Exception exception)
                {
                    // A failed migration is logged and swallowed, so saving the project never
                    // fails because of results.
                    SafeLog($"Failed to migrate results from '{oldScrPath}' to '{newScrPath}': {exception}");
                }
            }
        }

        /// <summary>
        /// Deletes the temp results file if any, so the next call to <see cref="GetResultFilePath"/>
        /// will create a fresh one. Typically called when opening a new project to avoid leaking
        /// stale results into the next session.
        /// </summary>
        public static void ResetTempResults()
        {
            lock (_lock)
            {
                if (_tempScrPath == null) return;
                TryDelete(_tempScrPath);
                // Clearing the path makes the next GetOrCreateTempPath create a new file name.
                _tempScrPath = null;
            }
        }

        private static string GetOrCreateTempPath()
        {
            lock (_lock)
            {
                if (_tempScrPath == null)
                {
                    var pid = Process.GetCurrentProcess().Id;
                    // The process id and GUID keep concurrent sessions from sharing a temp file.
                    _tempScrPath = Path.Combine(Path.GetTempPath(), $"scage_results_{pid}_{Guid.NewGuid():N}.scr");
                }
                return _tempScrPath;
            }
        }

        private static string BuildScrPathFromProject(string projectFilePath)
        {
            return Path.Combine(Path.GetDirectoryName(projectFilePath) ?? string.Empty,
                Path.GetFileNameWithoutExtension(projectFilePath) + ".scr");
        }

        private static bool IsCurrentTempPath(string path)
        {
            return _tempScrPath != null &&
                string.Equals(_tempScrPath, path, StringComparison.OrdinalIgnoreCase);
        }

        private static void TryDelete(string path)
        {
            try
            {
                if (File.Exists(path)) File.Delete(path);
            }
            catch (Exception exception)
            {
                SafeLog($"Failed to delete temp results file '{path}': {exception}");
            }
        }

        private static void SafeLog(string message)
        {
            try
            {
                ServiceLocator.Current.GetInstance<ILoggerService>().Error(message);
            }
            catch
            {
                // never crash on logging
            }
        }
    }
}
