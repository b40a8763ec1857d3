namespace ScageBusinessLibrary.Shared
{
    /// <summary>
    /// Side of a wall or of a section: left or right face.
    /// </summary>
    public enum EnumSide
    {
        Left,
        Right
    }
}
