namespace QuaviFen
{
    /// <summary>
    /// Configuration du programme : variante et extensions de fichiers
    /// </summary>
    public static class Configuration
    {
        public enum EnumProgram
        {
            KREA,
            AMRetain,
            KPRES,
            PelviRen
        }

        public static EnumProgram ProgramName { get; set; } = EnumProgram.KREA;

        /// <summary>
        /// Extension des fichiers projet de la version courante (K6P), ou celle du fichier donné s'il est
        /// en version 4 ou 5 (K4P, K5P), lu dans la même disposition que K6P
        /// </summary>
        public static string GetProjectFileExtension(string projectFilePath = null)
        {
            var extension = (System.IO.Path.GetExtension(projectFilePath) ?? "").TrimStart('.').ToUpperInvariant();
            return extension is "K4P" or "K5P" ? extension : "K6P";
        }

        /// <summary>
        /// Extension des fichiers projet de la version 2 (mis à niveau en mémoire)
        /// </summary>
        public static string GetOldProjectFileExtension()
        {
            return "K2P";
        }

        /// <summary>
        /// Extension des fichiers projet de la version 3 (mis à niveau à l'ouverture)
        /// </summary>
        public static string GetV3ProjectFileExtension()
        {
            return "K3P";
        }

        /// <summary>
        /// Extension de l'archive des résultats : celle du projet, finie par R (K6R, K5R, K4R)
        /// </summary>
        public static string GetResultFileExtension(string projectFilePath = null)
        {
            return GetProjectFileExtension(projectFilePath).Substring(0, 2) + "R";
        }

        private static readonly System.Drawing.Color[] SoilColors =
        {
            System.Drawing.Color.SandyBrown, System.Drawing.Color.Khaki, System.Drawing.Color.DarkKhaki, System.Drawing.Color.Peru,
            System.Drawing.Color.Tan, System.Drawing.Color.RosyBrown, System.Drawing.Color.Sienna, System.Drawing.Color.BurlyWood
        };

        /// <summary>
        /// Couleur par défaut de la couche n (cyclique)
        /// </summary>
        public static System.Drawing.Color DefaultSoilColor(int index)
        {
            return SoilColors[((index % SoilColors.Length) + SoilColors.Length) % SoilColors.Length];
        }
    }
}
