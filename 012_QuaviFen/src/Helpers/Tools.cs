using System;
using System.IO;

namespace QuaviFen
{
    /// <summary>
    /// Outils de chemins et d'angles
    /// </summary>
    public static class Tools
    {
        public static string GetFilePathWithoutExtension(string filePath)
        {
            return Path.Combine(Path.GetDirectoryName(filePath) ?? string.Empty, Path.GetFileNameWithoutExtension(filePath));
        }

        /// <summary>
        /// Dossier de calcul d'un projet : dossier temporaire propre au projet
        /// </summary>
        public static string GetCalculationDirectoryPath(string projectFilePath)
        {
            return Path.Combine(GetPIDCalculationPath(), Path.GetFileNameWithoutExtension(projectFilePath));
        }

        public static string GetCalculationFilePathWithoutExtension(string projectFilePath)
        {
            return Path.Combine(GetCalculationDirectoryPath(projectFilePath), Path.GetFileNameWithoutExtension(projectFilePath));
        }

        /// <summary>
        /// Dossier temporaire du processus
        /// </summary>
        public static string GetPIDCalculationPath()
        {
            return Path.Combine(Path.GetTempPath(), "QuaviFen", Environment.ProcessId.ToString());
        }

        public static double DegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180d;
        }
    }
}
