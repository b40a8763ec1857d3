namespace ScageBusinessLibrary.SheetPile
{
    /// <summary>
    /// Anything that carries a wall number.
    /// </summary>
    public interface IHasNumber
    {
        /// <summary>
        /// Wall number
        /// </summary>
        int Number { get; set; }
    }
}
