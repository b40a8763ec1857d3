/*
 * Bending modes: simple or compound, either plain, about X, about Y, or biaxial.
 */
namespace ScageBusinessLibrary.Phasage;

public enum EnumBendingMode
{
    Simple = 0,
    Compound = 1,
    SimpleFlexionX = 2,
    SimpleFlexionY = 3,
    CompoundFlexionX = 4,
    CompoundFlexionY = 5,
    BiaxialFlexion = 6,
    CombinedBiaxialFlexion = 7,
}
