namespace ScageBusinessLibrary.SharedCage
{
    /// <summary>
    /// An item that belongs to a cage.
    /// </summary>
    public interface ICageChild
    {
        ICage ParentCage { get; }
    }

    /// <summary>
    /// An item that belongs to a cage element, and through it to a cage.
    /// </summary>
    public interface ICageElementChild : ICageChild
    {
        ICageElement ParentCageElement { get; }
    }
}
