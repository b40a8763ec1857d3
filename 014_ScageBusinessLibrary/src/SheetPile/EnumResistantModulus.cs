/*
 * Picks elastic or plastic modulus; Elastic is the zero default.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum EnumResistantModulus { Elastic, Plastic }
