/*
 * Three kinds of phase source, with fixed values zero to two.
 */
namespace ScageBusinessLibrary.Phasage;

public enum EnumPhaseSourceType
{
    Krea = 0,
    Foxta = 1,
    Excel = 2
}
