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
        /// Extension du fichier projet ouvert : K6P, ou K4P / K5P, lus dans la même disposition que K6P
        /// </summary>
        public static string ProjectFileExtension { get; set; } = "K6P";

        /// <summary>
        /// Extension des fichiers projet de la version courante (celle du fichier ouvert)
        /// </summary>
        public static string GetProjectFileExtension()
        {
            return ProjectFileExtension;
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
        public static string GetResultFileExtension()
        {
            return GetProjectFileExtension().Substring(0, 2) + "R";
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
