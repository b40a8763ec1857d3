/*
 * Up, reference, down or interpolated diagram, with explicit values zero to three.
 */
namespace ScageBusinessLibrary.Loads;
public enum EnumDiagram { Up = 0, Ref = 1, Down = 2, Interpolated = 3 }
