/*
 * Ring folding of a circular cage; adds nothing to IFolding.
 */
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.CircularCage
{
    public interface IRingFolding : IFolding
    {
    }
}
