/*
 * Sign of the bending moment: positive or negative.
 */
using System.ComponentModel.DataAnnotations;

namespace ScageBusinessLibrary.Loads;

public enum EnumBendingSign
{
    Positive,
    Negative
}
