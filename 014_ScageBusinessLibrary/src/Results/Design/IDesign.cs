using UnitsNet;

namespace ScageBusinessLibrary.Results.Design
{
    /// <summary>
    /// Steel areas of a section design on its left (bottom) and right (top) faces, as the ULS and
    /// SLS designs both give them.
    /// </summary>
    public interface IDesign
    {
        Area AsRight { get; }

        Area AsLeft { get; }
    }
}
