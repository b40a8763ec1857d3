/*
 * Two model kinds for one phase source type, pinned to the values zero and one.
 */
namespace ScageBusinessLibrary.Phasage;

public enum EnumFoxtaPhaseSourceModelType
{
    Piecoef_Taspie = 0,
    Groupie = 1
}
