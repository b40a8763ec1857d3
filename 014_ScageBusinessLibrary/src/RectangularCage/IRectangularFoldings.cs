/*
 * Three marker interfaces tell hoop, stirrup and cross-tie foldings apart; none adds members to
 * IFolding.
 */
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface IHoopFolding : IFolding
    {
    }

    public interface IStirrupFolding : IFolding
    {
    }

    public interface ICrossTieFolding : IFolding
    {
    }
}
