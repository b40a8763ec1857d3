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
        /// Extension des fichiers projet de la version courante
        /// </summary>
        public static string GetProjectFileExtension()
        {
            return "K6P";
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
        /// Extension de l'archive des résultats
        /// </summary>
        public static string GetResultFileExtension()
        {
            return "K6R";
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
