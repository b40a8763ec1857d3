/*
 * Allowed crack opening as a Length for each sign, negative and positive.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public interface IAllowedCrackOpening
    {
        Length Negative { get; set; }
        Length Positive { get; set; }
    }
}
