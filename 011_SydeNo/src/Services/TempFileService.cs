/*
 * Picks a writable folder for temporary files, builds unique file names and paths in it, and
 * deletes matching files there that are older than a given age. GenerateTempFilePath and
 * CleanupOldTempFiles both resolve their folder through GetSafeTempDirectory. That method uses
 * IsDirectoryWritable both to accept a candidate folder and to keep reusing the cached one. The
 * cached folder is the only state shared between calls on an instance.
 */
using System;
using System.IO;
using System.Linq;
using SydeNo.Logging;

namespace SydeNo.Services
{
    /// <summary>
    /// Provides methods for managing temporary files within a specified application context.
    /// Includes functionality for resolving safe temporary directories, generating unique temp file names,
    /// cleaning up stale temporary files, and verifying directory write permissions.
    /// </summary>
    /// <remarks>
    /// TempFileService encapsulates logic for selecting a writable temporary directory from multiple possible
    /// candidates, caching the result for efficiency. It also supports cleanup of old temp files matching a pattern,
    /// and can test write access to directories to avoid common permission issues.
    /// </remarks>
    public class TempFileService(ILoggerService logger) : ITempFileService
    {
        /// <summary>
        /// Construction without a logger throws ArgumentNullException, so the methods below log
        /// with no null check.
        /// </summary>
        private readonly ILoggerService _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        /// <summary>
        /// Set by the first successful resolution and not keyed by application name, so a later
        /// call with another applicationName still gets this folder while it stays writable.
        /// </summary>
        private string _cachedTempDirectory;

        /// <inheritdoc/>
        public string GetSafeTempDirectory(string applicationName = "Scage")
        {
            // Each reuse of the cache costs a real write test; if the folder is no longer
            // writable, the full candidate search runs again.
            if (!String.IsNullOrEmpty(_cachedTempDirectory) && IsDirectoryWritable(_cachedTempDirectory))
                return _cachedTempDirectory;

            // Tried in order: the system temp folder, then folders under local application data,
            // My Documents and the user profile. When no cached folder is usable, a null
            // applicationName throws here, outside any try block.
            string[] possiblePaths =
            [
                Path.GetTempPath(), // Répertoire temporaire système
              Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $"Solnerex", applicationName, "Temp"), // Donnée utilisateur locale
              Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), applicationName, "Temp"),     // Mes documents
              Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), $".{applicationName.ToLowerInvariant()}", "temp")                                 // Répertoire home utilisateur
            ];

            foreach (var path in possiblePaths)
            {
                try
                {
                    if (!Directory.Exists(path))
                    {
                        // If creating the folder throws, for example on access denial, the catch
                        // below logs it and moves on to the next candidate.
                        Directory.CreateDirectory(path);
                    }

                    if (IsDirectoryWritable(path))
                    {
                        _cachedTempDirectory = path;
                        _logger.Info($"Répertoire temporaire sélectionné: {path}");
                        return path;
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error($"Impossible d'utiliser le répertoire {path}: {ex.Message}");
                    continue;
                }
            }

            _logger.Error("Aucun répertoire temporaire accessible trouvé, utilisation du répertoire courant");
            // The working directory is cached without a write test; the next call tests it and
            // searches again if it fails.
            _cachedTempDirectory = Environment.CurrentDirectory;
            return _cachedTempDirectory;
        }

        /// <inheritdoc/>
        public string GenerateTempFileName(string prefix, string extension)
        {
            if (String.IsNullOrWhiteSpace(prefix))
                throw new ArgumentException("Le préfixe ne peut pas être vide", nameof(prefix));

            if (String.IsNullOrWhiteSpace(extension))
                throw new ArgumentException("L'extension ne peut pas être vide", nameof(extension));

            // Example: prefix "report" with extension "pdf" or ".pdf" gives "report_", a new GUID,
            // then ".pdf". Nothing is written to disk.
            if (!extension.StartsWith("."))
                extension = "." + extension;

            return $"{prefix}_{Guid.NewGuid()}{extension}";
        }

        /// <inheritdoc/>
        public string GenerateTempFilePath(string prefix, string extension, string applicationName = "Scage")
        {
            var tempDir = GetSafeTempDirectory(applicationName);
            var fileName = GenerateTempFileName(prefix, extension);
            return Path.Combine(tempDir, fileName);
        }

        /// <inheritdoc/>
        public int CleanupOldTempFiles(string pattern, int olderThanMinutes = 5, string applicationName = "Scage")
        {
            if (String.IsNullOrWhiteSpace(pattern))
                throw new ArgumentException("Le pattern ne peut pas être vide", nameof(pattern));

            if (olderThanMinutes <= 0)
                throw new ArgumentException("La durée doit être positive", nameof(olderThanMinutes));

            // Called outside the try block, so an error while resolving the folder reaches the
            // caller instead of being logged.
            var tempDir = GetSafeTempDirectory(applicationName);
            var filesDeleted = 0;

            try
            {
                DirectoryInfo directoryInfo = new(tempDir);

                if (!directoryInfo.Exists)
                    return 0;

                // Creation times are compared in local time. With the default of 5 minutes at
                // 10:00, files created before 9:55 are deleted and later ones stay.
                var cutoffTime = DateTime.Now.AddMinutes(-olderThanMinutes);
                // GetFiles matches the pattern in the top folder only, and the matches are copied
                // to an array before any file is deleted.
                FileInfo[] filesToDelete = [.. directoryInfo.GetFiles(pattern).Where(f => f.CreationTime < cutoffTime)];

                foreach (var file in filesToDelete)
                {
                    try
                    {
                        file.Attributes = FileAttributes.Normal; // Supprimer les attributs read-only
                        File.Delete(file.FullName);
                        filesDeleted++;
                        _logger.Debug($"Fichier temporaire supprimé: {file.FullName}");
                    }
                    catch (Exception ex)
                    {
                        // A failed file is logged and skipped; filesDeleted counts only successful
                        // deletions.
                        _logger.Error($"Impossible de supprimer le fichier temporaire {file.FullName}: {ex.Message}");
                    }
                }

                if (filesDeleted > 0)
                {
                    _logger.Info($"{filesDeleted} fichier(s) temporaire(s) supprimé(s) avec le pattern '{pattern}'");
                }
            }
            catch (Exception ex)
            {
                // An error while listing the folder is logged, and the number of files already
                // deleted is still returned.
                _logger.Error($"Erreur lors du nettoyage des fichiers temporaires: {ex.Message}");
            }

            return filesDeleted;
        }

        /// <inheritdoc/>
        public bool IsDirectoryWritable(string directoryPath)
        {
            if (String.IsNullOrWhiteSpace(directoryPath))
                return false;

            try
            {
                if (!Directory.Exists(directoryPath))
                    return false;

                var testFile = Path.Combine(directoryPath, $"WriteTest_{Guid.NewGuid()}.tmp");
                File.WriteAllText(testFile, "test");
                // If the write succeeds but the delete throws, the result is false and the test
                // file stays in the folder.
                File.Delete(testFile);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                // Access denial is the expected failure and is not logged; any other error is
                // logged at debug level.
                return false;
            }
            catch (Exception ex)
            {
                _logger.Debug($"Erreur lors du test d'écriture dans {directoryPath}: {ex.Message}");
                return false;
            }
        }
    }
}
