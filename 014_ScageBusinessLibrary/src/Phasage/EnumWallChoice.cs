namespace ScageBusinessLibrary.Phasage
{
    /// <summary>
    /// Which wall of a double-wall project of the other program the phases are read from.
    /// </summary>
    public enum EnumWallChoice
    {
        Wall1,
        Wall2
    }
}
