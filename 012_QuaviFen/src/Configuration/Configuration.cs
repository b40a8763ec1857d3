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
    }
}
