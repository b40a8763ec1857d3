/*
 * ULS situation passed to IConcreteDesign's GetFcd, GetGammaC and GetFcu.
 */
namespace ScageBusinessLibrary.Wall
{
    public enum EnumUlsSituation { Transient, Accidental, Seismic }
}
