/*
 * Chooses whether steel bars are drawn at their overall or nominal diameter.
 */
namespace ScageBusinessLibrary.Options;

public enum EnumDiameterSteelBarRepresentation
{
    OverallDiameter,
    NominalDiameter
}
