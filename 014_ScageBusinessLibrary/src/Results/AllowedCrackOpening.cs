/*
 * Stores the positive-side and negative-side allowed crack opening widths as lengths.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results;

public class AllowedCrackOpening : IAllowedCrackOpening
{
    public Length Positive { get; set; }

    public Length Negative { get; set; }
}
