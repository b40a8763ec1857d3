/*
 * Manages the sealed scientific referential, which is stored next to the project file under the
 * same name with the .scgref extension. Sealing extracts the current data with
 * ReferentialExtractor and stamps it with who sealed it, when, the application version and a
 * SHA-256 of the project file. It then writes the result through the serializer proxy. Validation
 * reloads that file, extracts the present state the same way and passes both to
 * ReferentialComparer. Every path comes from the project file path, so an unsaved project has no
 * referential path.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Validation;

namespace Providers.Files.Validation
{
    /// <summary>
    /// Default implementation of <see cref="IScientificReferentialService"/>.
    /// Handles every I/O operation (load / seal / extract / serialise) without any WPF dependency.
    /// </summary>
    public class ScientificReferentialService : IScientificReferentialService
    {
        /// <summary>
        /// Dedicated extension for the sealed scientific referential, stored next to the project file.
        /// </summary>
        private const string ReferentialExtension = ".scgref";

        public string GetReferentialPath(IScageFile scageFile)
        {
            var projectPath = scageFile?.ProjectInfos?.ProjectFilePath;
            if (string.IsNullOrEmpty(projectPath)) return null;
            // Only the extension changes: a project file named model.ext gives model.scgref in the
            // same folder. Returns null when the file or its project path is missing, which
            // callers turn into false or an exception.
            return Path.ChangeExtension(projectPath, ReferentialExtension);
        }

        public bool HasReferential(IScageFile scageFile)
        {
            var path = GetReferentialPath(scageFile);
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        public ScientificReferential LoadReferential(IScageFile scageFile)
        {
            var path = GetReferentialPath(scageFile);
            return LoadReferential(path);
        }

        /// <summary>
        /// Throws FileNotFoundException for an empty path or a file that does not exist;
        /// HasReferential is the check that does not throw.
        /// </summary>
        public ScientificReferential LoadReferential(string scgrefPath)
        {
            if (string.IsNullOrEmpty(scgrefPath) || !File.Exists(scgrefPath))
            {
                throw new FileNotFoundException("Aucun référentiel scellé trouvé pour ce projet (" + scgrefPath + ").", scgrefPath);
            }

            var referential = new ScientificReferential();
            referential.GetSerializerProxy().DeserializeFromFile(scgrefPath);
            return referential;
        }

        public ScientificReferential SealReferential(IScageFile scageFile, string sealedBy)
        {
            var path = GetReferentialPath(scageFile);
            if (string.IsNullOrEmpty(path))
            {
                throw new InvalidOperationException("Le projet doit être sauvegardé avant de pouvoir sceller un référentiel.");
            }

            // The metadata is set after extraction, so it overrides anything Extract filled in.
            // The hash is taken from the project file as saved on disk, not from the in-memory
            // model.
            var referential = ReferentialExtractor.Extract(scageFile);
            referential.SealedBy = string.IsNullOrEmpty(sealedBy)
                ? Environment.UserName
                : sealedBy;
            // Local time, not UTC; the serializer writes it with "o", which keeps that Local kind.
            referential.SealedDate = DateTime.Now;
            referential.SoftwareVersionAtSeal = Reflexion.GetAppVersion();
            referential.ProjectHash = HashProjectFile(scageFile.ProjectInfos.ProjectFilePath);

            WriteReferential(referential, path);
            return referential;
        }

        /// <summary>
        /// Builds the same shape as a sealed referential but writes nothing and does not set
        /// SealedBy. originalProjectFile, when given, replaces the project path as the file to
        /// hash, and a missing file gives an empty hash.
        /// </summary>
        public ScientificReferential ExtractCurrent(IScageFile scageFile, string originalProjectFile = null)
        {
            var referential = ReferentialExtractor.Extract(scageFile);
            referential.SealedDate = DateTime.Now;
            referential.SoftwareVersionAtSeal = Reflexion.GetAppVersion();
            var source = !string.IsNullOrEmpty(originalProjectFile)
                ? originalProjectFile
                : scageFile?.ProjectInfos?.ProjectFilePath;
            referential.ProjectHash = HashProjectFile(source);
            return referential;
        }

        public void WriteReferential(ScientificReferential referential, string path)
        {
            if (referential == null) throw new ArgumentNullException(nameof(referential));
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("Le chemin de destination est requis.", nameof(path));

            var directory = Path.GetDirectoryName(path);
            // Creates the target folder first; a bare file name has no directory part, so no
            // folder is created for it.
            if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);

            referential.GetSerializerProxy().Serialize(path);
        }

        /// <summary>
        /// Throws through LoadReferential when no sealed file exists. Only the project path is set
        /// on the report here; everything else comes from ReferentialComparer.Compare.
        /// </summary>
        public ReferentialComparisonReport ValidateAgainstReferential(IScageFile scageFile)
        {
            var referential = LoadReferential(scageFile);
            var current = ExtractCurrent(scageFile, originalProjectFile: null);
            var report = new ReferentialComparer().Compare(referential, current);
            report.ProjectPath = scageFile.ProjectInfos.ProjectFilePath;
            return report;
        }

        /// <summary>
        /// Streams the file through SHA-256 and returns 64 lowercase hex characters, two per byte
        /// of the 32-byte digest via "x2". A missing path or file gives an empty string rather than
        /// an error.
        /// </summary>
        private static string HashProjectFile(string projectFilePath)
        {
            if (string.IsNullOrEmpty(projectFilePath) || !File.Exists(projectFilePath))
            {
                return string.Empty;
            }

            using (var sha = SHA256.Create())
            using (var stream = File.OpenRead(projectFilePath))
            {
                var digest = sha.ComputeHash(stream);
                var sb = new StringBuilder(digest.Length * 2);
                foreach (var b in digest) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
