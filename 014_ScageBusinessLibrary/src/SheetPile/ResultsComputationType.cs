/*
 * Explicit int codes; default zero is Error, Success 1, InputIncomplete 2.
 */
namespace ScageBusinessLibrary.SheetPile
{
    public enum ResultsComputationType : int
    {
        Error = 0,
        Success = 1,
        InputIncomplete = 2
    }
}
