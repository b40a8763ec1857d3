using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    /// <summary>
    /// A steel bar of a given bar type that belongs to a cage.
    /// </summary>
    public interface ISteelBarObject : ICageChild
    {
        IBarType BarType { get; set; }

        Mass GetMass();

        Length GetTotalNeededBarLength();
    }

    /// <summary>
    /// A steel bar that is folded with a folding of type T.
    /// </summary>
    public interface IFoldableSteelBar<T> : ISteelBarObject where T : IFolding
    {
        T Folding { get; set; }
    }
}
